using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Builds the bundle from child loaders, joins the pieces with fixed joints, and when the recorded
/// input route comes near the center piece it releases them with a short outward burst.
/// </summary>
public class TossableItemBundle : MonoBehaviour {

    //the log bundle has its own script because it processes all child logs in a special way for the explosion

    private float explodeAmount = 0.2f;
    public float rotAmount;
    public int numOfItems = 1;
    public bool initOnAwake = true;
    private float activationDistance = 0.8f;
    private RecordRoute recorder;
    private bool activated = false;
    private Transform centerTransform;
    private tk2dAnimatedSprite vineAnim;
    private List<GameObject> logs = new List<GameObject>();

    void Awake() {
        // Assumes a scene object named InputRouteDemo with a RecordRoute; if it is missing, Awake
        // throws here.
        recorder = GameObject.Find("InputRouteDemo").GetComponent<RecordRoute>();
        vineAnim = transform.FindChild("Bundle").GetComponent<tk2dAnimatedSprite>();
        if(initOnAwake){
            // Init can be delayed by clearing initOnAwake and calling it later, once the camera
            // gives correct screen bounds.
            Init();   
        }
    }

    void Start() {
        
        //Destroy all items that are just dynamic loader scripts, leaving just their dynamically generated gameobject children
        foreach (Transform childTrans in transform) {
            // The pieces the loaders created were reparented to this transform in Init, so only
            // the loaders are removed.
            if (childTrans.GetComponent<DynamicTossableItemLoader>() != null) {
                Destroy(childTrans.gameObject);
            }
        }

        if (Platforms.platform == Platform.iPhone || Platforms.platform == Platform.iPhoneRetina || Platforms.platform == Platform.iPhone5
            || Platforms.platform == Platform.Android || Platforms.platform == Platform.BB10) {
            // Mobile platforms get a wider trigger radius and a smaller burst, since the pieces
            // and the touches are larger on screen.
            activationDistance = 1.3f;
            explodeAmount = 0.155f;
        }
    }

    /// <summary>
    /// Orders by descending local x, so logs[0] is the rightmost piece and the last is the
    /// leftmost. It never returns 0, even for equal x.
    /// </summary>
    int ReverseSortByLocalXPosition(GameObject g1, GameObject g2) { 
        if(g1.transform.localPosition.x < g2.transform.localPosition.x){
            return 1;
        }
        return -1;
    }

    //Wait until avatar has made its first move in the level before we create the bundle item.
    //While the avatar is still in initial position, camera cannot get the correct screen bounds.
    //Left most and right most logs of bundle item need screen edges to anchor them,
    //since we want to do this the bundle work functions on streched every phone screen (Galaxy Nexus, iPhone5, etc.)
    public void Init() {
        //we must dynamically initialize all of the logs, but before that is done we need to update the transform values of the base to figure out where to position things.
        //to accomplish this, the highest level logs are all in a single point in this editor script that are manually placed and rotated
        foreach (Transform childTrans in transform) {
            DynamicTossableItemLoader loader = childTrans.GetComponent<DynamicTossableItemLoader>();
            if (loader != null) {
                GameObject logPiece = loader.DynamicallyCreate();
                // Multiplies each axis by the bundle scale, so a piece at (1,1,1) under a bundle
                // scaled (2,1,1) becomes (2,1,1) before it is reparented.
                logPiece.transform.localScale = new Vector3(logPiece.transform.localScale.x * transform.localScale.x, logPiece.transform.localScale.y * transform.localScale.y, logPiece.transform.localScale.z * transform.localScale.z);
                logs.Add(logPiece);
                if(loader.isCenter){
                    centerTransform = logPiece.transform;
                    // The vine animation follows the center piece until Explode detaches it;
                    // Update treats a missing center as the bundle being gone.
                    vineAnim.transform.parent = centerTransform;
                }
            }
        }

        //we want to sort the logs based on their x position, since the outer logs need some unique settings... getting the pin joints arranged correctly is easiest if we do this
        //the logs MUST be sorted so that the logs are ordered from right to left, otherwise things just won't work correctly
        logs.Sort(ReverseSortByLocalXPosition);

        //loop through each and add the pin joint
        foreach (Transform childTrans in transform) {
            DynamicTossableItemLoader loader = childTrans.GetComponent<DynamicTossableItemLoader>();
            if (loader != null && loader.itemToHingeTo != null) {
                // Assumes every loader that has a hinge target produced a TossableItem; if not,
                // this is null and the next line throws.
                TossableItem myTossableItem = loader.GetComponentInChildren<TossableItem>();

                //"Adding Item Specific Scripts" section ------------------
                //add scripts that must be indvidually added (i.e. not required on every item) to each item
                //it really just amounts to adding groupItem script to each, since bundles are composed of group items
                myTossableItem.gameObject.AddComponent<GroupItem>();
                //----------------------------------------------------------

                FixedJoint joint = myTossableItem.gameObject.AddComponent<FixedJoint>();
                // The joint's body comes from the piece the target loader created, so the target
                // must also be a loader child processed above.
                joint.connectedBody = loader.itemToHingeTo.GetComponentInChildren<TossableItem>().rigidbody; 
            }
        }
        
        //we have to loop through once more - if the script loader items are made into children of the bundle item, they will move and mess up the setup
        //so, once we have generated all of them we can safely move these added items under the main bundle script
        foreach (Transform childTrans in transform) {
            TossableItem tossItem = childTrans.GetComponentInChildren<TossableItem>();
            if (tossItem != null && tossItem.transform.parent != transform) {
                // Reparenting changes the transform, which is why the sorting origin is
                // recalculated right after.
                tossItem.transform.parent = transform;
                
                //recalculate the sorting origin, now that the transform has changed
                tossItem.UndoCustomTriggerScaler();
            }
        }
        
    }

    public void Explode() {
        foreach (GameObject g in logs) {
            // Freeing the pieces comes first, so they separate before being pushed apart.
            if(g.GetComponent<FixedJoint>() != null) {
                Destroy(g.GetComponent<FixedJoint>());
            }
            //we have to set the velocity instead of psuedo moving it - when bundle breaks apart the vines only launch the logs for a VERY brief moment...
            //if we pseudo moved the logs the velocity is decreased, and after this small amount of time it's already zero by the time we fire the logs,
            //leaving it only being useful when the player triggers the log after the bundle has broken apart
            VelocitySaver velocitySaver = g.AddComponent<VelocitySaver>();
            velocitySaver.StoreVelocity();
            // Kinematic pieces ignore physics while iTween moves them; RestoreVelocity is called
            // on each pushed piece when its tween finishes, and at once on the others.
            velocitySaver.SetKinematic(true);
        }
        for (int i = 0; i < logs.Count; i++) {
            // Only the first three sorted pieces are pushed: right piece to the right, next to the
            // left, third downward. Any further pieces move on at once and only rotate.
            if (i == 0) {
                iTween.MoveBy(logs[i], iTween.Hash("amount", new Vector3(1, 0, 0) * explodeAmount, "isLocal", true, "ignoretimescale", true, "time", 0.4f, "oncomplete", "RestoreVelocity", "oncompletetarget", logs[i]));
            } else if (i == 1) {
                iTween.MoveBy(logs[i], iTween.Hash("amount", new Vector3(-1, 0, 0) * explodeAmount, "isLocal", true, "ignoretimescale", true, "time", 0.4f, "oncomplete", "RestoreVelocity", "oncompletetarget", logs[i]));
            } else if (i == 2) {
                iTween.MoveBy(logs[i], iTween.Hash("amount", new Vector3(0, -1, 0) * explodeAmount, "isLocal", true, "ignoretimescale", true, "time", 0.4f, "oncomplete", "RestoreVelocity", "oncompletetarget", logs[i]));
            } else {
                logs[i].GetComponent<VelocitySaver>().RestoreVelocity();
            }
            if (rotAmount != 0) {
                // Picks a random sign, then a random scale in [0,1], so the spin lies anywhere
                // between -rotAmount and +rotAmount.
                float rotation = rotAmount * (UnityEngine.Random.Range(0, 2) == 1 ? 1 : -1);
                rotation *= UnityEngine.Random.Range(0f, 1f);
                iTween.RotateBy(logs[i], iTween.Hash("amount", new Vector3(0, 0, rotation), "time", 0.4f, "ignoretimescale", true));
            }
        }
        // Moves the vine up one level so it stays in place while the center piece flies off.
        vineAnim.transform.parent = vineAnim.transform.parent.parent;
        StartCoroutine(WaitFrameAndPlayAnimation());
        AudioManager.Singleton.Play(Sounds.Singleton.bundle);
    }


    public IEnumerator WaitFrameAndPlayAnimation() {
        // Frames are stepped by real time, so the animation plays at about 10.5 frames per second
        // even when the time scale is changed or zero.
        float realTimePerFrame = 0.095f;
        int animationFrameNum = 1; //start at 1 - that's the animation frame the bundle holders are shown, so they should be active when we play the rest
        // Stops if the vine is destroyed partway; it always starts from frame 1, not 0.
        while (vineAnim != null && vineAnim.anim.clips[0].frames.Length > animationFrameNum) {
            vineAnim.SwitchCollectionAndSprite(vineAnim.Collection, vineAnim.anim.clips[0].frames[animationFrameNum].spriteId);
            float startTime = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup - startTime < realTimePerFrame) {
                yield return null;
            }
            animationFrameNum++;
        }
        if (vineAnim != null) {
            Destroy(vineAnim.gameObject);
        }
    }

    void Update() {
        if (centerTransform == null) {
            // No center piece, either because none was flagged or because it was destroyed,
            // removes the whole bundle. The return below keeps the rest of Update from using the
            // null center.
            Destroy(gameObject);    
        }
        if (activated) {
            return;
        }
        // Activates only while the route is being recorded and within activationDistance of the
        // center; activated makes it fire once.
        if (recorder.IsRecording()) {
            if (centerTransform == null) {
                return;
            }
            if (Vector3.Distance(recorder.pos, centerTransform.position) < activationDistance) {
                Activate();
            }
        }
    }


    private void Activate() {
        activated = true;
        Explode();
    }
}
