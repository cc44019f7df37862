/*
 * Tracks, frame by frame, how the swipe crosses the layered trigger colliders of tossable items
 * and reports starts, completions and failures to a RecordRoute. DetectCuts gathers hits from a
 * screen ray and from a ray along the motion since the previous position, stores them on each
 * item, and handles them nearest item first and in start, outer, inner, exit, instant order. Items
 * touched across frames stay in inProgressTossItems, and one that drops out after reaching its
 * inner zone fails at its exit point. Static comparers read layerSortOrder and sortablePrevPos, so
 * Awake must run first and DetectCuts sets the previous position before sorting.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewRouteTriggerDetector : MonoBehaviour {

    public RecordRoute recorder;

    int startLayerIndex;
    int outerLayerIndex;
    int innerLayerIndex;
    int exitLayerIndex;
    int instantLayerIndex;
    int[] allRequiredLayers;
    int allRequiredLayersMask;

    int colliderLayer;
    int colliderLayerMask;

    List<TossableItem> inProgressTossItems = new List<TossableItem>();

    private static Dictionary<int, int> layerSortOrder;

    public void Awake() {
        startLayerIndex = LayerMask.NameToLayer("TossableItemStart");
        outerLayerIndex = LayerMask.NameToLayer("TossableItemOuter");
        innerLayerIndex = LayerMask.NameToLayer("TossableItemInner");
        exitLayerIndex = LayerMask.NameToLayer("TossableItemExit");
        instantLayerIndex = LayerMask.NameToLayer("TossableItemInstantComplete");

        // The combined mask limits both hit casts to the five trigger layers; the separate
        // collider mask is used only by FindExitingImpactPoint.
        allRequiredLayers = new int[] { outerLayerIndex, innerLayerIndex, startLayerIndex, exitLayerIndex, instantLayerIndex };
        allRequiredLayersMask = LayerMaskHelper.OnlyIncluding(allRequiredLayers);

        colliderLayer = LayerMask.NameToLayer("TossableItemCollider");
        colliderLayerMask = LayerMaskHelper.OnlyIncluding(new int[]{colliderLayer});

        // Ranks used by SortCollidersByLayerOrder: start sorts first and instant last. The map is
        // static, so every instance writes the same one.
        layerSortOrder = new Dictionary<int, int>();
        layerSortOrder[startLayerIndex] = 0;
        layerSortOrder[outerLayerIndex] = 1;
        layerSortOrder[innerLayerIndex] = 2;
        layerSortOrder[exitLayerIndex] = 3;
        layerSortOrder[instantLayerIndex] = 4;

    }

    private void Init() {

    }

    public void ResetTossableItems(){
        foreach(TossableItem ti in inProgressTossItems){
            ti.Reset();
        }

        inProgressTossItems.Clear();
    }

    /// <summary>
    /// Read by the static distance comparer, so it must hold this frame's prevPos before any sort.
    /// </summary>
    private static Vector3 sortablePrevPos;
    

    /// <summary>
    /// Returns true when a penalty failure means recording should end. FoundThisFrame is cleared
    /// first so the layer handlers can set it again, items missing from this frame's hits are
    /// failed or reset, the hits are handled, and a final pass drops failed, unfound, or
    /// completed-without-start items.
    /// </summary>
    public bool DetectCuts(Ray mouseRay, Camera screenCam, Vector3 currPos, Vector3 prevPos, TossableItem.Specials currentSpecial) {

        sortablePrevPos = prevPos;
        isEndRecordingThisFrame = false;
        List<TossableItem> tossableItemsHit = new List<TossableItem>();
        int hitLayer = 0;

        foreach(TossableItem ti in inProgressTossItems){
            ti.FoundThisFrame = false;
        }

        tossableItemsHit = AddScreenRaycastHits(tossableItemsHit, mouseRay, screenCam);

        // Skipped when the pointer has not moved, since the motion ray would have no direction.
        if (currPos != prevPos) {
            tossableItemsHit = AddMotionRaycastHits(tossableItemsHit, currPos, prevPos);
        }

        // Stepping i back after RemoveAt keeps the element shifted into slot i from being skipped.
        for(int i = 0; i < tossableItemsHit.Count; i++){
            if(tossableItemsHit[i].IsFailure || tossableItemsHit[i].IsComplete){
                tossableItemsHit.RemoveAt(i);
                i--;
            }
        }

        foreach(TossableItem inProgressTossItem in inProgressTossItems){
            if(!tossableItemsHit.Contains(inProgressTossItem)){
                if(inProgressTossItem.WasWithinInner && !inProgressTossItem.IsFailure){
                    RecordFailure(inProgressTossItem, FindExitingImpactPoint(inProgressTossItem, currPos, prevPos));
                } else {
                    inProgressTossItem.Reset();
                }
            }
        }

        if(tossableItemsHit.Count > 1){
            tossableItemsHit.Sort(SortTossableObjectByHitDistanceFromPrevPoint);
        }

        foreach (TossableItem tossItem in tossableItemsHit) {

            // Keeps only the start hit nearest prevPos and the exit hit nearest currPos; i steps
            // back after each removal because the list shifts. Start hits 3 and 1 units from
            // prevPos keep the 1-unit hit. Sorting afterwards makes the handlers run start, then
            // inner, then exit.
            if (tossItem.allHitsFound.Count > 1) {
                bool hasPositiveEntrance = false;
                bool hasPositiveExit = false;
                RaycastHit entranceHit = tossItem.allHitsFound[0];
                RaycastHit exitHit = tossItem.allHitsFound[1];

                //Only work with closest entrance and closest exit
                RaycastHit raycastHit;
                int layerReference;
                for(int i = 0; i < tossItem.allHitsFound.Count; i++){
                    raycastHit = tossItem.allHitsFound[i];
                    layerReference = raycastHit.collider.gameObject.layer;

                    if (layerReference == startLayerIndex) {
                        if (!hasPositiveEntrance) {
                            hasPositiveEntrance = true;
                            entranceHit = raycastHit;
                        } else if (Vector3.Distance(entranceHit.point, prevPos) > Vector3.Distance(raycastHit.point, prevPos)) {
                            tossItem.allHitsFound.Remove(entranceHit);
                            entranceHit = raycastHit;
                            i--;
                        } else {
                            tossItem.allHitsFound.Remove(raycastHit);
                            i--;
                        }
                    } else if (layerReference == exitLayerIndex) {
                        if (!hasPositiveExit) {
                            hasPositiveExit = true;
                            exitHit = raycastHit;
                        } else if (Vector3.Distance(exitHit.point, currPos) > Vector3.Distance(raycastHit.point, currPos)) {
                            tossItem.allHitsFound.Remove(exitHit);
                            exitHit = raycastHit;
                            i--;
                        } else {
                            tossItem.allHitsFound.Remove(raycastHit);
                            i--;
                        }
                    }

                }
                tossItem.allHitsFound.Sort(SortCollidersByLayerOrder);
            } 

            foreach (RaycastHit raycastHit in tossItem.allHitsFound) {
                hitLayer = raycastHit.collider.gameObject.layer;
                
                // Once the item has failed, or a penalty has ended recording this frame, its
                // remaining hits are ignored.
                if(!tossItem.IsFailure && !isEndRecordingThisFrame) {
                    if (hitLayer == startLayerIndex) {
                        StartEntered(raycastHit, tossItem, currentSpecial);
                    } else if (hitLayer == outerLayerIndex) {
                        OuterEntered(raycastHit, tossItem);
                    } else if (hitLayer == innerLayerIndex) {
                        InnerEntered(raycastHit, tossItem);
                    } else if (hitLayer == exitLayerIndex) {
                        ExitEntered(raycastHit, tossItem);
                    } else if (hitLayer == instantLayerIndex) {
                        InstantEntered(raycastHit, tossItem, currentSpecial);
                    }
                }
            }
        }

        foreach(TossableItem ti in tossableItemsHit){
            if(!inProgressTossItems.Contains(ti) && ti.FoundThisFrame){
                inProgressTossItems.Add(ti);
            }
        }

        TossableItem tossableItem;
        // An item that reached its inner zone but is no longer found, and has neither completed
        // nor failed, fails at the point where the swipe left it before it is reset.
        for(int i = 0; i < inProgressTossItems.Count; i++){
            tossableItem = inProgressTossItems[i];

            if(tossableItem.IsFailure || (tossableItem.IsComplete && !tossableItem.WasSuccessfulStart) || !tossableItem.FoundThisFrame){
                if(tossableItem.WasWithinInner && !tossableItem.FoundThisFrame && !tossableItem.IsComplete && !tossableItem.IsFailure){
                    RecordFailure(tossableItem, FindExitingImpactPoint(tossableItem, currPos, prevPos));
                }

                tossableItem.Reset();
                inProgressTossItems.RemoveAt(i);
                i--;
            }
        }

        return isEndRecordingThisFrame;
    }

    private void StartEntered(RaycastHit raycastHit, TossableItem tossItem, TossableItem.Specials currentSpecial) {
        // Counts only before a successful start or inner contact, and only when SetGoal accepts
        // the collider with the current special; the entrance is tied to the recorded position
        // count at this moment.
        if (!tossItem.WasWithinInner && !tossItem.WasSuccessfulStart) {
            if (tossItem.SetGoal(raycastHit.collider, currentSpecial)) {
                if(!inProgressTossItems.Contains(tossItem)){
                    inProgressTossItems.Add(tossItem);
                }

                if (!tossItem.IsComplete) {

                    //set entrance point; replace any existing entrances found earlier this frame
                    tossItem.EntranceImpactPos = raycastHit.point;
                    tossItem.EntrancePosIndex = recorder.RecordPosListLength();
                    tossItem.EntranceImpactCollider = raycastHit.collider;
                }
                tossItem.FoundThisFrame = true;
            }
        }
    }

    private void OuterEntered(RaycastHit raycastHit, TossableItem tossItem) {
        tossItem.FoundThisFrame = true;

        tossItem.CheckIntermediates(raycastHit.collider);
    }

    /// <summary>
    /// Reaching the inner zone without a successful start is a failure; otherwise the flag set here
    /// is what later exits and drop-out failures depend on.
    /// </summary>
    private void InnerEntered(RaycastHit raycastHit, TossableItem tossItem) {
        if (!tossItem.WasSuccessfulStart) {
            RecordFailure(tossItem, raycastHit.point);
        } else {
            tossItem.WasWithinInner = true;
        }

    }

    private bool isEndRecordingThisFrame = false;

    private void ExitEntered(RaycastHit raycastHit, TossableItem tossItem) {
        // Records a start and a complete impact as a pair, at the stored entrance index and at the
        // current position count. They are Step types while the item is still incomplete and
        // Success types once it is complete. Resetting EntrancePosIndex to -1 stops RecordFailure
        // from recording a second start.
        if (tossItem.WasWithinInner && tossItem.MarkGoal(raycastHit.collider)) {
            // if axe was in InnerLayer marked as was in inner layer then, axe next hits exit
            
            PlayBackImpactObject.ImpactTypes startType = PlayBackImpactObject.ImpactTypes.SuccessStart;
            PlayBackImpactObject.ImpactTypes completeType = PlayBackImpactObject.ImpactTypes.SuccessComplete;
            if (!tossItem.IsComplete) {
                startType = PlayBackImpactObject.ImpactTypes.StepStart;
                completeType = PlayBackImpactObject.ImpactTypes.StepComplete;
            }

            recorder.RecordImpact(tossItem.EntrancePosIndex, tossItem.gameObject, tossItem.itemType, startType, tossItem.EntranceImpactPos, tossItem.EntranceImpactCollider);
            recorder.RecordImpact(recorder.RecordPosListLength(), tossItem.gameObject, tossItem.itemType, completeType, raycastHit.point, raycastHit.collider);

            tossItem.EntrancePosIndex = -1;

            if (!tossItem.IsComplete) {
                tossItem.PlayStepSound();

                recorder.RecordLogSliceComplete(tossItem);
            } else {
                tossItem.PlayMarkedSound();
                recorder.RecordSplitComplete(tossItem);
            }
        }
    }

    /// <summary>
    /// Completed items are ignored, and InstantCut decides with the current special whether the cut
    /// is allowed; a refused cut fails at the hit point.
    /// </summary>
    void InstantEntered(RaycastHit raycastHit, TossableItem tossItem, TossableItem.Specials currentSpecial){
        if(!tossItem.IsComplete){
            bool cutAllowed = tossItem.InstantCut(currentSpecial);

            if(cutAllowed){
                recorder.RecordImpact(recorder.RecordPosListLength(), tossItem.gameObject, tossItem.itemType, PlayBackImpactObject.ImpactTypes.InstantSuccess, raycastHit.point);
                tossItem.EntrancePosIndex = -1;

                recorder.RecordInstantComplete(tossItem);
            } else {
                RecordFailure(tossItem, raycastHit.point);
            }
        }
    }

    private static int SortCollidersByLayerOrder(RaycastHit hit1, RaycastHit hit2){
        return layerSortOrder[hit1.collider.gameObject.layer].CompareTo(layerSortOrder[hit2.collider.gameObject.layer]);
    }

    private static int SortTossableObjectByHitDistanceFromPrevPoint(TossableItem tossItem1, TossableItem tossItem2){
        return GetClosestHitDistanceFromPrevPoint(tossItem1).CompareTo(GetClosestHitDistanceFromPrevPoint(tossItem2));
    }

    /// <summary>
    /// Gives positive infinity for an item with no hits, which sorts it last.
    /// </summary>
    private static float GetClosestHitDistanceFromPrevPoint(TossableItem tossItem){
        float distance = float.PositiveInfinity;
        float hitDistance;

        foreach(RaycastHit hit in tossItem.allHitsFound){
            hitDistance = Vector3.Distance(hit.point, sortablePrevPos);

            if(hitDistance < distance){
                distance = hitDistance;
            }
        }

        return distance;
    }

    /// <summary>
    /// Casts from prevPos toward currPos over exactly the distance moved. A hit whose collider has
    /// the same layer and name as a stored hit replaces it instead of being added, so the screen
    /// ray and the motion ray don't count one trigger twice.
    /// </summary>
    private List<TossableItem> AddMotionRaycastHits(List<TossableItem> tossableItems, Vector3 currPos, Vector3 prevPos){
        float magnitude = (prevPos - currPos).magnitude;
        RaycastHit[] toHits = Physics.RaycastAll(prevPos, (currPos - prevPos).normalized, magnitude, allRequiredLayersMask);
        TossableItem tossItem;
        RaycastHit existingHit;
        bool existingHitReplaced = false;

        foreach (RaycastHit toHit in toHits) {

            tossItem = GetTossableItemFromCollider(toHit.collider);

            if(tossItem != null){
                
                if(!tossableItems.Contains (tossItem)){
                    tossItem.allHitsFound.Clear();

                    tossableItems.Add(tossItem);
                }

                existingHitReplaced = false;
                for(int i = 0; i < tossItem.allHitsFound.Count; i++){
                    existingHit = tossItem.allHitsFound[i];
                    //check if same raycast already exists
                    if(toHit.collider.gameObject.layer == existingHit.collider.gameObject.layer && toHit.collider.name == existingHit.collider.name){
                        tossItem.allHitsFound[i] = toHit;
                        existingHitReplaced = true;
                    }
                }

                if(!existingHitReplaced){
                    tossItem.allHitsFound.Add(toHit);
                }
            }
        }

        return tossableItems;
    }

    /// <summary>
    /// Casts up to 100 units along the pointer ray; an item's first hit this frame clears the hits
    /// kept from the previous frame.
    /// </summary>
    private List<TossableItem> AddScreenRaycastHits(List<TossableItem> tossableItems, Ray mouseRay, Camera screenCam){
        TossableItem tossItem;
        foreach (RaycastHit fromHit in Physics.RaycastAll(mouseRay, 100.0f, allRequiredLayersMask)) {
            tossItem = GetTossableItemFromCollider(fromHit.collider);

            if(tossItem != null){
                if(!tossableItems.Contains (tossItem)){
                    tossableItems.Add(tossItem);
                    tossItem.allHitsFound.Clear();
                }

                tossItem.allHitsFound.Add(fromHit);
            }
        }

        return tossableItems;
    }

    /// <summary>
    /// The FailureStart impact is recorded only while an entrance is still pending. A positive
    /// penalty also records the penalty and sets isEndRecordingThisFrame, so DetectCuts stops
    /// handling hits and returns true.
    /// </summary>
    private void RecordFailure(TossableItem tossItem, Vector3 hitPoint) {
        if (tossItem != null) {
            tossItem.MarkFailure();

            if (tossItem.EntrancePosIndex >= 0) {
                recorder.RecordImpact(tossItem.EntrancePosIndex, tossItem.gameObject, tossItem.itemType, PlayBackImpactObject.ImpactTypes.FailureStart, tossItem.EntranceImpactPos);
            }
            recorder.RecordImpact(recorder.RecordPosListLength(), tossItem.gameObject, tossItem.itemType, PlayBackImpactObject.ImpactTypes.FailureComplete, hitPoint);
            recorder.RecordFailure(tossItem);

            VisualMessageManager.Instance.SpawnFailure(hitPoint);

            tossItem.Fail(hitPoint);

            // Check for penalty
            if (tossItem.FailurePenalty > 0) {
                recorder.RecordPenaltyComplete(tossItem);
                isEndRecordingThisFrame = true;
                recorder.animalFailureThisRecording = true;

            }
        }
    }

    /// <summary>
    /// Going through the attached rigidbody maps triggers on child objects to the same item.
    /// </summary>
    private TossableItem GetTossableItemFromCollider(Collider c){
        return c.attachedRigidbody.GetComponent<TossableItem>();
    }

    /// <summary>
    /// Casts back from currPos to prevPos against item colliders and takes the first returned hit
    /// on this item. If there is none, it falls back to the point on the item's rigidbody bounds
    /// closest to currPos.
    /// </summary>
    private Vector3 FindExitingImpactPoint(TossableItem tossItem, Vector3 currPos, Vector3 prevPos){
        Vector3 impactPoint = currPos;
        float magnitude = (prevPos - currPos).magnitude;

        RaycastHit[] toHits = Physics.RaycastAll(currPos, (prevPos - currPos).normalized, magnitude, colliderLayerMask);
        TossableItem tossableItem;
        bool foundMatchingTossableItem = false;

        foreach(RaycastHit toHit in toHits){
            tossableItem = GetTossableItemFromCollider(toHit.collider);

            if(tossableItem == tossItem){
                impactPoint = toHit.point;
                foundMatchingTossableItem = true;
                break;
            }
        }

        if(!foundMatchingTossableItem){
            impactPoint = GetClosestPointOnTossableItem(tossItem, currPos);
        }

        return impactPoint;
    }

    private Vector3 GetClosestPointOnTossableItem(TossableItem tossItem, Vector3 point){
        if(tossItem == null){
            return point;
        }

        return tossItem.rigidbody.ClosestPointOnBounds(point);
    }
}
