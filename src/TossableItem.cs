/*
 * Tracks one tossed item through swipe cuts. SetGoal records a start trigger and derives the
 * matching exit and intermediate names, CheckIntermediates lights intermediate visuals along the
 * way, and MarkGoal counts a cut at the matching exit, completing the item once required plus
 * special cuts are met. Fire and Ice specials gate cuts, consuming inventory syrups for ice
 * without fire or wrong-way starts. Results go to the TossObject, and "Cut", "Split" and "Failure"
 * are broadcast with SendMessage to other components on the object. Update removes the item once
 * it leaves the vertical band, handing it to LogTosser's destruction queue or destroying it
 * outright.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TossableItem : MonoBehaviour
{
    /// <summary>
    /// Trigger names are a prefix plus an index; SetGoal maps a start such as "Start2" to exit
    /// "Exit2" and intermediate "OuterInt2".
    /// </summary>
    private const           string  COLLIDER_START_NAME_PREFIX          = "Start";
    private const           string  COLLIDER_EXIT_NAME_PREFIX           = "Exit";
    private const           string  COLLIDER_OUTER_INTERMEDIATE_NAME_PREFIX = "OuterInt";

    /// <summary>
    /// Fixed z at which TriggerSplit spawns split logs and piece prefabs.
    /// </summary>
    protected   const       float   DEPTH                               = 5f;

    /// <summary>
    /// Pecan syrup must be held to start at the "WrongDir" trigger and is consumed at the matching
    /// exit.
    /// </summary>
    public const InventoryType   SYRUP_WRONG_WAY_ONE_WAY                = InventoryType.SyrupPecan;
    public const InventoryType   SYRUP_AUTO_CUT_SINGLE_CUT_LOGS         = InventoryType.SyrupMaple;
    /// <summary>
    /// Cayenne syrup is consumed to cut an Ice item when Fire is not the active special.
    /// </summary>
    public const InventoryType   SYRUP_CUT_ICE_WITHOUT_FIRE             = InventoryType.SyrupCayenne;
    public const float SMALL_DEVICE_CUSTOM_HORIZONTAL_TRIGGER_SCALE = 1.25f; // Should be / 0.8 to undo properly

    /// <summary>
    /// Bit flags from TossableItemTypes, so one item can have several types; e.g. 33 is Log (1)
    /// plus Multicut (32).
    /// </summary>
    public      int     itemType;

    private     bool    foundThisFrame      = false;
    protected   bool    isFailure;
    private     bool    wasWithinInner      = false;
    protected   bool    isGoal              = false;
    protected   bool    isComplete          = false;

    private     int     requiredNumOfCuts   = 1;
    /// <summary>
    /// Extra cuts added to requiredNumOfCuts before an item counts as complete; the Special setter
    /// sets it to 0 for Ice.
    /// </summary>
    private     int     requiredNumOfSpecialCuts;
    protected   int     numOfCuts           = 0;

    /// <summary>
    /// Scaled once in Start by requiredNumOfCuts, so a base of 2 with 3 required cuts scores 6;
    /// changing RequiredNumOfCuts later does not rescale it.
    /// </summary>
    public      int     splitScore          = 2;
    public      int     failurePenalty      = 0;

    public      Renderer    logRenderer;
    public      Material    fireEmberMat;
    public      Material    logMat;
    public      Material    iceMatLQ;

    public      bool        isLog           = true;
    public      bool        destroyOnFail   = true;
    [HideInInspector]
    public      float       tossAngle;

    public      GameObject  piecesPrefab;

    public      LogPoolManager.SplitLogType     splitLogType;
    public      SplitLogController.SplitLogAddonType    splitLogAddonType;  // Which type of split addon to use if the prefab is split pool using optional split addon mesh

    public      GameObject  explosionPrefab;
    public      GameObject  explosionPrefabThreeByTwo;

    public      Specials        special;
    /// <summary>
    /// Records Fire once the fire special has been used, so GetUseableSpecial keeps reporting it
    /// after special is set back to None.
    /// </summary>
    private     Specials        enabledSpecial;

    public      GameObject  specialFireGO;
    public      GameObject  specialIceGO;

    [HideInInspector]
    public      AudioSource fireLoopSrc;

    private     Animal  animal;

    public      int     scoreRewarded;
    [HideInInspector]
    public int appliedMultiplier = 1;
    [HideInInspector]
    public      LogTosser   logTosser;
    [HideInInspector]
    public      TossObject  tossObj;
    [HideInInspector]
    public      int     itemIndex;
    private int entrancePosIndex = -1;

    public      Renderer[]  intermediateCutVisuals;
    public      bool        customMiddleIntermediate;

    protected   bool        wasMassReduced      = false;

    private     Vector3     entranceImpactPos;
    private     Collider    entranceCollider;
    [HideInInspector]
    public Quaternion tempPrevRotation;

    [HideInInspector]
    public List< RaycastHit >   allHitsFound        = new List< RaycastHit >();

    public      BoxCollider[]   triggersToHorizontallyScaleOnSmallDevices;

    protected   string  goalName            = string.Empty;
    protected   string  intermediateGoalName    = string.Empty;

    public enum Specials
    {
        None,
        Fire,
        Ice
    }

    public enum TossableItemTypes : int
    {
        None = 0,
        Log = 1 << 0,
        OneWay = 1 << 1,
        FourWay = 1 << 2,
        Spinner = 1 << 3,
        TimeFreeze = 1 << 4,
        Multicut = 1 << 5,
        L_Shaped = 1 << 6,
        H_Shaped = 1 << 7,
        U_Shaped = 1 << 8,
        ExplodingBarrel = 1 << 9,
        MapleSyrupJug = 1 << 10,
        Animal = 1 << 11,
        Fire = 1 << 12,
        Ice = 1 << 13,
        Mushroom = 1 << 14,
    }

    /// <summary>
    /// The setter ignores a special whose visual object is missing; None is always accepted.
    /// </summary>
    public Specials Special
    {
        get
        {
            return special;
        }
        set
        {
            if ( IsSpecialCapable( value ) )
            {
                special = value;
                if ( special == Specials.Ice )
                    requiredNumOfSpecialCuts = 0;
            }
        }
    }

    public int SplitScore
    {
        get { return splitScore; }
    }

    public int FailurePenalty
    {
        get { return failurePenalty; }
    }

    public int RequiredNumOfCuts
    {
        get
        {
            return requiredNumOfCuts;
        }
        set
        {
            requiredNumOfCuts = value;
        }
    }

    public int NumOfCuts
    {
        get { return numOfCuts; }
    }

    /// <summary>
    /// Negative once more cuts than required have been counted; OverrideAllCuts adds it to
    /// numOfCuts to make the count equal the requirement.
    /// </summary>
    public int NumOfCutsRemaining
    {
        get { return ( requiredNumOfCuts - numOfCuts ); }
    }

    public bool FoundThisFrame
    {
        get { return foundThisFrame; }
        set { foundThisFrame = value; }
    }

    public bool WasWithinInner
    {
        get { return wasWithinInner; }
        set { wasWithinInner = value; }
    }

    public bool IsFailure
    {
        get { return isFailure; }
        set { isFailure = value; }
    }

    public bool IsComplete
    {
        get { return isComplete; }
    }

    /// <summary>
    /// True between a successful SetGoal and the next Reset.
    /// </summary>
    public bool WasSuccessfulStart
    {
        get { return isGoal; }
    }

    public int EntrancePosIndex
    {
        get { return entrancePosIndex; }
        set { entrancePosIndex = value; }
    }

    public Vector3 EntranceImpactPos
    {
        get { return entranceImpactPos; }
        set { entranceImpactPos = value; }
    }

    public Collider EntranceImpactCollider
    {
        get { return entranceCollider; }
        set { entranceCollider = value; }
    }

    private void Awake()
    {
        CustomTriggerScale();
    }

    private void CustomTriggerScale()
    {
        if ( LogTosser.GetIsSmallScreen() )
        {
            SmallDeviceCustomTriggerScaler( SMALL_DEVICE_CUSTOM_HORIZONTAL_TRIGGER_SCALE );
        }
    }

    /// <summary>
    /// Widens only the x size of each listed box collider; a null or empty array changes nothing.
    /// </summary>
    private void SmallDeviceCustomTriggerScaler( float customScale )
    {
        if ( triggersToHorizontallyScaleOnSmallDevices != null && triggersToHorizontallyScaleOnSmallDevices.Length > 0 )
        {
            Vector3 scale;
            foreach ( BoxCollider boxCol in triggersToHorizontallyScaleOnSmallDevices )
            {
                scale = boxCol.size;
                scale.x *= customScale;
                boxCol.size = scale;
            }
        }
    }

    /// <summary>
    /// Scaling by 0.8 after Awake's 1.25 restores the width exactly (1.25 × 0.8 = 1); each further
    /// call shrinks the width by another 0.8.
    /// </summary>
    public void UndoCustomTriggerScaler()
    {
        if ( LogTosser.GetIsSmallScreen() )
        {
            SmallDeviceCustomTriggerScaler( .8f );
        }
    }

    private void Start()
    {
        // Set the lower mass so the logs go up easier
        rigidbody.mass          = 1f;
        
        // Runs once, so the score reflects the cut count set before Start.
        splitScore              *= requiredNumOfCuts;

        animal = GetComponent<Animal>();

        if ( CheckIsItemType( TossableItemTypes.FourWay )
            || CheckIsItemType( TossableItemTypes.H_Shaped )
            || CheckIsItemType( TossableItemTypes.L_Shaped )
            || CheckIsItemType( TossableItemTypes.U_Shaped ) )
        {
            if ( logRenderer )
            {
                // Reading material gives this renderer its own material instance, so the offset
                // does not reach other items sharing the asset.
                logRenderer.material.mainTextureOffset = new Vector2( 0, 0.001f );
            }
        }
    }

    /// <summary>
    /// Shows the fire or ice object only when it matches special, so it depends on special being
    /// assigned first.
    /// </summary>
    public void SetupSpecials()
    {
        if ( IsFireCapable() )
        {
            specialFireGO.SetActive( special == Specials.Fire );
            if ( special == Specials.Fire )
            {
                // The ember material goes in the added last slot, after the log's own materials.
                Material[] mats = new Material[ logRenderer.materials.Length + 1 ];
                logRenderer.materials.CopyTo( mats, 0 );
                mats[mats.Length - 1] = fireEmberMat;
                // The log's first material is switched to the non-mobile diffuse shader and tinted
                // (204,152,152)/255; DeactivateSpecials later replaces the whole array with
                // logMat.
                mats[0].shader = InteractionController.singleton.nonMobileDiffuseShader;
                mats[0].color = new Color( 204f / 255f, 152f / 255f, 152f / 255f, 1f );
                logRenderer.materials = mats;
            }
        }

        if (IsIceCapable())
        {
            specialIceGO.SetActive(special == Specials.Ice);
            if (special == Specials.Ice && Utilities.IsiOSSlower)
            {
                // Slower iOS devices swap the ice visual to the low-quality material.
                specialIceGO.renderer.material = iceMatLQ;
            }
        }
    }

    /// <summary>
    /// Only Ice and Fire do anything. Ice shrinks its visual to zero over 0.5 s regardless of time
    /// scale, and iTween then calls DeactivateIceSpecial by name to hide it; both branches end in
    /// DeactivateSpecials, which sets special to None.
    /// </summary>
    public void DeactivateSpecialsBegin()
    {
        if (special == Specials.Ice)
        {
            iTween.ScaleTo(specialIceGO, iTween.Hash("scale", Vector3.zero,
                "time", 0.5f,
                "easetype", iTween.EaseType.easeInBack,
                "ignoretimescale", true,
                "oncompletetarget", this.gameObject,
                "oncomplete", "DeactivateIceSpecial"));
            AudioManager.Singleton.Play(Sounds.Singleton.firePutOutIceEnding);
            
            // Stops and detaches the controller's shared fire loop, clearing the reference so it
            // is not stopped twice.
            if (InteractionController.singleton.fireLoopSrc != null)
            {
                InteractionController.singleton.fireLoopSrc.Stop();
                InteractionController.singleton.fireLoopSrc.clip = null;
                InteractionController.singleton.fireLoopSrc = null;
            }

            DeactivateSpecials();
        }
        else if (special == Specials.Fire)
        {
            DeactivateSpecials();
        }
    }

    /// <summary>
    /// For Fire, records enabledSpecial, hides the fire and restores a single logMat slot, which
    /// needs a VisualChangeItem on the object to refresh; for any other special it only sets
    /// special to None.
    /// </summary>
    public void DeactivateSpecials()
    {
        if ( special == Specials.Fire )
        {
            enabledSpecial = special;

            specialFireGO.SetActive(false);

            AudioManager.Singleton.Play(Sounds.Singleton.fireCutStart);

            logRenderer.materials = new Material[] { logMat };
            GetComponent<VisualChangeItem>().UpdateMatList();
        }

        special = Specials.None;
    }

    /// <summary>
    /// Hides both visuals at once without sounds or tweens and leaves special unchanged; a fire
    /// item is cut back to its first material with the tint reset to white.
    /// </summary>
    public void DeactivateAllSpecialsForceful()
    {
        if ( specialIceGO != null )
        {
            specialIceGO.SetActive(false);
        }
        if (specialFireGO != null)
        {
            if (special == Specials.Fire)
            {
                Material[] mats         = new Material[] { logRenderer.materials[0] };
                mats[0].color           = Color.white;
                logRenderer.materials   = mats;
            }

            specialFireGO.SetActive(false);
        }
    }

    public void DeactivateIceSpecial()
    {
        specialIceGO.SetActive(false);
    }

    public bool IsFireCapable()
    {
        return specialFireGO != null;
    }

    public bool IsIceCapable()
    {
        return specialIceGO != null;
    }

    /// <summary>
    /// None is always accepted; Ice or Fire need their visual object assigned.
    /// </summary>
    public bool IsSpecialCapable(Specials newSpecial)
    {
        bool toReturn = true;
        if (newSpecial == Specials.Ice && !IsIceCapable())
        {
            toReturn = false;
        }
        else if (newSpecial == Specials.Fire && !IsFireCapable())
        {
            toReturn = false;
        }
        return toReturn;
    }

    /// <summary>
    /// Sets the cut status to None first, so LogTosser is told the item left uncut.
    /// </summary>
    public void UnCutLogAndDestroy()
    {
        tossObj.UpdateCutStatus( TossObject.CutStatuses.None );
        RemoveFromSceneAndDestroy();
    }

    /// <summary>
    /// With a LogTosser and TossObject, the item reports its cut status, moves 100 units along its
    /// own x, is queued and disabled; clearing logTosser makes any later call take the Destroy
    /// branch.
    /// </summary>
    public void RemoveFromSceneAndDestroy()
    {
        if ( logTosser != null && tossObj != null )
        {
            logTosser.TossableItemRemovedFromScene( tossObj.CutStatus );
            transform.Translate( new Vector3( 100, 0, 0 ) );
            logTosser.QueueForDestruction( this.gameObject );
            logTosser = null;
            this.gameObject.SetActive(false);
        }
        else
        {
            Destroy( this.gameObject );
        }
    }

    /// <summary>
    /// A velocity.y of zero or below means the item is falling: the first such frame drops its mass
    /// to 0.01, and it is removed below y = -4; while rising it is removed above y = 3.
    /// </summary>
    private void Update()
    {
        if ( rigidbody.velocity.y <= 0f )
        {
            if ( !wasMassReduced )
            {
                rigidbody.mass = 0.01f;
                wasMassReduced = true;
            }

            if ( transform.position.y < -4 )
            {
                RemoveFromSceneAndDestroy();
            }
        }
        else
        {
            if ( transform.position.y > 3 )
            {
                RemoveFromSceneAndDestroy();
            }
        }
    }

    /// <summary>
    /// Returns whether the start trigger became the goal; on refusal the previous goal state stays.
    /// A "WrongDir" start needs pecan syrup held (only checked here), and an Ice item without
    /// active Fire consumes one cayenne syrup on each accepted start, while Fire items pass freely.
    /// </summary>
    public virtual bool SetGoal( Collider start, Specials activeSpecial )
    {
        bool canSetGoal = true;

        if ( canSetGoal && start.name == COLLIDER_START_NAME_PREFIX + "WrongDir" && !InventoryManager.Instance.CheckItem( SYRUP_WRONG_WAY_ONE_WAY ) )
        {
            canSetGoal = false;
        }

        if (canSetGoal && special != Specials.None)
        {
            if ( special == Specials.Ice && ( activeSpecial != Specials.Fire ) )
            {
                if ( InventoryManager.Instance.ConsumeItem( SYRUP_CUT_ICE_WITHOUT_FIRE ) )
                {
                    canSetGoal = true;
                    VisualMessageManager.Instance.SpawnConsumeSyrupMessage( SYRUP_CUT_ICE_WITHOUT_FIRE );
                }
                else
                {
                    canSetGoal = false;
                }
            }
        }

        if ( canSetGoal )
        {
            isGoal              = true;
            // Derives the target names from the start index, e.g. "Start3" gives "Exit3" and
            // "OuterInt3".
            goalName            = GetExitGoalNameByStartName( start.name );
            intermediateGoalName = GetIntermediateGoalNameByStartName( start.name );
        }
        return canSetGoal;
    }

    /// <summary>
    /// Cuts without start and exit triggers. Ice without active Fire needs cayenne syrup; any other
    /// special is deactivated before the cut.
    /// </summary>
    public bool InstantCut(  Specials activeSpecial )
    {
        bool canCut = true;
        if ( special != Specials.None )
        {
            if ( special == Specials.Ice && ( activeSpecial != Specials.Fire ) )
            {
                if ( InventoryManager.Instance.ConsumeItem( SYRUP_CUT_ICE_WITHOUT_FIRE ) )
                {
                    VisualMessageManager.Instance.SpawnConsumeSyrupMessage( SYRUP_CUT_ICE_WITHOUT_FIRE );
                    canCut = true;
                }
                else
                {
                    canCut = false;
                }
            }
            else
            {
                DeactivateSpecialsBegin();
            }
        }

        if ( canCut )
        {
            numOfCuts++;

            // A barrel completes on the first instant cut; other items count the cut but are not
            // completed here.
            if ( CheckIsItemType( TossableItemTypes.ExplodingBarrel ) )
            {
                SendCutStatusStats( TossObject.CutStatuses.Success );
                PlayStepSound();
                MarkComplete();
            }
            else
            {
                // An animal is reported as a failure even though the cut is counted; other items
                // are frozen kinematic.
                if ( animal != null )
                {
                    SendCutStatusStats( TossObject.CutStatuses.Failure );
                    AudioManager.Singleton.Play( animal.animalSound );
                }
                else
                {
                    SendCutStatusStats( TossObject.CutStatuses.Success );
                    rigidbody.isKinematic = true;
                }
                SendMessage("Cut", this, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            SendCutStatusStats( TossObject.CutStatuses.Failure );
            isFailure = true;
        }


        return canCut;
    }

    /// <summary>
    /// Counts a cut only for an item not yet complete whose exit matches goalName from SetGoal;
    /// each accepted exit ends with Reset, so the next cut needs a new SetGoal.
    /// </summary>
    public virtual bool MarkGoal( Collider end )
    {
        if ( !isComplete && isGoal && end.name == goalName  )
        {
            if ( end.name == COLLIDER_EXIT_NAME_PREFIX + "WrongDir" )
            {
                // Without pecan syrup, the wrong-way exit returns false before anything is
                // counted, leaving the goal set.
                if ( !InventoryManager.Instance.ConsumeItem( SYRUP_WRONG_WAY_ONE_WAY ) )
                {
                    if ( isComplete )
                        Reset();
                    return false;
                }
                VisualMessageManager.Instance.SpawnConsumeSyrupMessage( SYRUP_WRONG_WAY_ONE_WAY );
            }
            numOfCuts++;

            // Completion needs required plus special cuts: with 2 required and 0 special, the
            // first exit reaches 1 and sends "Cut", and the second reaches 2 and completes.
            if (numOfCuts >= (requiredNumOfCuts + requiredNumOfSpecialCuts))
            {
                MarkComplete();
                if (special != Specials.None) DeactivateSpecialsBegin();
            }
            else
            {
                base.SendMessage( "Cut", this, SendMessageOptions.DontRequireReceiver );

                // After a partial cut, ice is deactivated, while fire stays active and is recorded
                // as enabledSpecial.
                if ( special == Specials.Ice  )
                {
                    DeactivateSpecialsBegin();
                }
                else if ( special == Specials.Fire )
                {
                    enabledSpecial = special;
                }
            }

            Reset();
            return true;
        }
        else if ( isComplete && isGoal && end.name == goalName )
        {
            // A completed item reaching its exit again only clears the goal and reports no cut.
            Reset();
            return false;
        }

        return false;
    }

    /// <summary>
    /// Counts the same way as MarkGoal but with no trigger or syrup checks, and deactivates any
    /// special whether or not the item completes.
    /// </summary>
    public void OverrideMarkGoal()
    {
        numOfCuts++;

        if ( numOfCuts >= ( requiredNumOfCuts + requiredNumOfSpecialCuts ) )
        {
            MarkComplete();
        }
        else
        {
            base.SendMessage( "Cut", this, SendMessageOptions.DontRequireReceiver );
        }

        if ( special != Specials.None ) DeactivateSpecialsBegin();

        Reset();
    }

    /// <summary>
    /// Brings numOfCuts to requiredNumOfCuts, ignoring requiredNumOfSpecialCuts, and marks nothing
    /// complete.
    /// </summary>
    public void OverrideAllCuts()
    {
        numOfCuts += NumOfCutsRemaining;
    }

    /// <summary>
    /// Making the body kinematic stops physics motion, and SetLayers(false) moves the hierarchy
    /// from the above-line layer to the below-line layer.
    /// </summary>
    public void MarkComplete()
    {
        SendCutStatusStats( TossObject.CutStatuses.Success );
        isComplete              = true;
        rigidbody.isKinematic = true;

        SetLayers( false );

        SendMessage("Cut", this, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void MarkFailure()
    {
        SendCutStatusStats( TossObject.CutStatuses.Failure );
        if ( animal == null )
        {
            AudioManager.Singleton.Play( Sounds.Singleton.badSplit );
        }
        else
        {
            AudioManager.Singleton.Play( animal.animalSound );
        }
        isFailure           = true;
    }

    /// <summary>
    /// Acts only until the first matching intermediate, then clears intermediateGoalName.
    /// </summary>
    public void CheckIntermediates( Collider outer )
    {
        if ( intermediateGoalName != string.Empty )
        {
            if ( outer.name == intermediateGoalName )
            {
                // With more than two visuals, the goal's intermediate lights the visual for
                // "OuterInt3" (index 2) instead of its own.
                if ( intermediateCutVisuals.Length > 2 )
                {
                    ActiveIntermediate( COLLIDER_OUTER_INTERMEDIATE_NAME_PREFIX + 3 );
                }
                else
                {
                    ActiveIntermediate( intermediateGoalName );
                }
                intermediateGoalName = string.Empty;
            }
            else if ( customMiddleIntermediate && outer.name == COLLIDER_OUTER_INTERMEDIATE_NAME_PREFIX + 3 )
            {
                // A custom middle lets reaching "OuterInt3" light the goal's intermediate visual
                // once, without clearing the goal intermediate.
                this.customMiddleIntermediate = false;
                ActiveIntermediate( intermediateGoalName );
            }
        }
    }

    /// <summary>
    /// Treats the name suffix as a 1-based index: "OuterInt2" gives "2", then
    /// intermediateCutVisuals[1]; a non-numeric suffix makes int.Parse throw.
    /// </summary>
    private void ActiveIntermediate( string intermediateGoalName )
    {
        intermediateCutVisuals[ int.Parse( GetIntermediateIndex( intermediateGoalName ) )-1 ].renderer.enabled = true;
        PlayStepSound();
    }

    /// <summary>
    /// Clears only the per-swipe state; cut count, completion and specials are kept.
    /// </summary>
    public void Reset()
    {
        wasWithinInner      = false;
        isGoal              = false;
        foundThisFrame      = false;
    }

    /// <summary>
    /// Spawns whichever split log copies, piece prefab copies and explosion are configured, sends
    /// "Split", then removes the item only when destroyOnFail is set.
    /// </summary>
    public virtual void TriggerSplit( Vector3 hitPos )
    {
        int numSplitsToProduce = 1;
        float scaleMultiplier = 1;

        if ( CheckIsItemType( TossableItemTypes.Multicut ) )
        {
            // A Multicut item spawns one copy per required cut.
            numSplitsToProduce = requiredNumOfCuts;
        }

            if (splitLogType != LogPoolManager.SplitLogType.None)
            {
                GameObject  splitLog;
                for (int x = 0; x < numSplitsToProduce; x++)
                {
                    splitLog = LogPoolManager.Instance.FetchSplitLog(splitLogType,
                                                                        splitLogAddonType,
                                                                        new Vector3(transform.position.x, transform.position.y, DEPTH),
                                                                        transform.rotation);
                    // Each extra copy turns 90 × x degrees about its up axis; the next statement
                    // then sets its size to the item's scale times 0.95, overriding the 0.95
                    // shrink.
                    if (x > 0)
                    {
                        splitLog.transform.Rotate(splitLog.transform.up, 90 * x);
                        splitLog.transform.localScale *= 0.95f;
                        scaleMultiplier = 0.95f;
                    }

                    splitLog.transform.localScale = new Vector3( transform.localScale.x * scaleMultiplier,
                                                                transform.localScale.y * scaleMultiplier,
                                                                transform.localScale.z * scaleMultiplier );

                    splitLog.GetComponent<SplitLogController>().ApplyInitForce();
                }

                VisualMessageManager.Instance.SpawnHitEffectMessage(hitPos);
            }

            if (piecesPrefab != null)
            {
                for (int x = 0; x < numSplitsToProduce; x++)
                {
                    GameObject tempPiecesPrefab = (GameObject)Instantiate(piecesPrefab,
                                                                            new Vector3(transform.position.x, transform.position.y, DEPTH),
                                                                            transform.rotation);

                    if (x > 0)
                    {
                        tempPiecesPrefab.transform.Rotate(tempPiecesPrefab.transform.up, 90 * x);
                        tempPiecesPrefab.transform.localScale *= 0.95f;
                        // scaleMultiplier is shared with the split log loop, so once a split log
                        // copy set 0.95, the first piece copy also uses 0.95; later piece copies
                        // use 0.9.
                        scaleMultiplier = 0.9f;
                    }

                    // Reparenting a child removes it from the temporary prefab, so reading child 0
                    // repeatedly moves every piece to the item's parent.
                    while (tempPiecesPrefab.transform.childCount > 0)
                    {
                        GameObject piece = tempPiecesPrefab.transform.GetChild(0).gameObject;
                        piece.transform.parent = transform.parent;
                        // The piece scale takes the item's y and z swapped: (x, z, y) times
                        // scaleMultiplier.
                        piece.transform.localScale = new Vector3(transform.localScale.x * scaleMultiplier,
                                                                    transform.localScale.z * scaleMultiplier,
                                                                    transform.localScale.y * scaleMultiplier);
                    }

                    Destroy(tempPiecesPrefab);
                }

                VisualMessageManager.Instance.SpawnHitEffectMessage(hitPos);
            }

            if (explosionPrefab != null)
            {
                GameObject explosion;
                // Slower iOS devices use the ThreeByTwo explosion prefab.
                if ( Utilities.IsiOSSlower )
                {
                    explosion = (GameObject)Instantiate( explosionPrefabThreeByTwo, hitPos, Quaternion.identity );
                }
                else
                {
                    explosion = (GameObject)Instantiate( explosionPrefab, hitPos, Quaternion.identity );
                }
                if ( explosion )
                {
                    // Parented to the item's parent, so disabling or destroying the item does not
                    // take the explosion with it.
                    explosion.transform.parent = transform.parent;
                }
            }
        

        SendMessage( "Split", this, SendMessageOptions.DontRequireReceiver );
        if ( destroyOnFail )
        {
            RemoveFromSceneAndDestroy();
        }
    }

    public virtual void Fail( Vector3 hitPos )
    {
        SendMessage("Failure", this, SendMessageOptions.DontRequireReceiver);
        if ( destroyOnFail )
        {
            // A failed item is freed along z and pushed away there with an impulse of 1000.
            rigidbody.constraints   = RigidbodyConstraints.None;
            rigidbody.mass          = 1f;
            rigidbody.AddForce( new Vector3( 0, 0, 1000 ), ForceMode.Impulse);
        }
    }

    protected string GetExitGoalNameByStartName( string startName )
    {
        return COLLIDER_EXIT_NAME_PREFIX + this.GetStartColliderIndex( startName );
    }

    protected string GetStartColliderIndex( string startName )
    {
        // Returns the text after the prefix, e.g. "Start12" gives "12"; a name shorter than the
        // prefix makes Substring throw.
        return startName.Substring( COLLIDER_START_NAME_PREFIX.Length );
    }

    protected string GetIntermediateIndex( string intermediateName )
    {
        return intermediateName.Substring( COLLIDER_OUTER_INTERMEDIATE_NAME_PREFIX.Length );
    }

    protected string GetExitColliderIndex( string exitName )
    {
        return exitName.Substring( COLLIDER_EXIT_NAME_PREFIX.Length );
    }

    protected string GetIntermediateGoalNameByStartName( string startName )
    {
        return COLLIDER_OUTER_INTERMEDIATE_NAME_PREFIX + this.GetStartColliderIndex( startName );
    }

    /// <summary>
    /// Layer IDs are looked up by name on every call.
    /// </summary>
    public void SetLayers( bool isAboveLine )
    {
        int aboveLineLayerID = LayerMask.NameToLayer( "3DAboveLine" );
        int belowLineLayerID = LayerMask.NameToLayer( "3DBelowLine" );

        ToggleLayers( this.gameObject, isAboveLine, aboveLineLayerID, belowLineLayerID );
    }

    /// <summary>
    /// Only objects currently on the opposite line layer are switched; other layers are left alone,
    /// and every child is visited recursively.
    /// </summary>
    private void ToggleLayers( GameObject go, bool isAboveLine, int aboveLineLayerID, int belowLineLayerID )
    {
        if ( isAboveLine )
        {
            if ( go.layer == belowLineLayerID )
                go.layer = aboveLineLayerID;
        }
        else
        {
            if ( go.layer == aboveLineLayerID )
                go.layer = belowLineLayerID;
        }

        for ( int i = 0; i < go.transform.childCount; i++ )
        {
            ToggleLayers( go.transform.GetChild(i).gameObject, isAboveLine, aboveLineLayerID, belowLineLayerID );
        }
    }

    /// <summary>
    /// Plays the sound at the shared marked count, then advances the count; the count must stay
    /// below the sound array length.
    /// </summary>
    public void PlayMarkedSound()
    {
        AudioManager.Singleton.Play( Sounds.Singleton.logMarkedSounds[InteractionController.singleton.LogMarkedCount] );
        InteractionController.singleton.LogMarkedCount++;
    }

    public IEnumerator PlayMarkedSoundWait( float waitRealTime )
    {
        // Captures the index before waiting and does not increment it, so the sound matches the
        // count at call time.
        int requiredLogMarkCount = InteractionController.singleton.LogMarkedCount;
        yield return StartCoroutine( Utilities.WaitForRealtime( waitRealTime ) );
        AudioManager.Singleton.Play( Sounds.Singleton.logMarkedSounds[requiredLogMarkCount] );
    }

    public void PlayStepSound()
    {
        AudioManager.Singleton.Play( Sounds.Singleton.logMarkedIntermediate );
    }

    /// <summary>
    /// Only Fire is ever reported; Ice never is.
    /// </summary>
    public Specials GetUseableSpecial()
    {
        Specials useableSpecial = Specials.None;

        if ( enabledSpecial == Specials.Fire )
        {
            useableSpecial = enabledSpecial;
        }

        return useableSpecial;
    }

    /// <summary>
    /// Nothing is reported when no TossObject is set.
    /// </summary>
    protected void SendCutStatusStats( TossObject.CutStatuses cutStatus )
    {
        if ( tossObj != null )
        {
            tossObj.UpdateCutStatus( cutStatus );
        }
    }

    /// <summary>
    /// Only trigger colliders on this object and its children are disabled; solid colliders stay
    /// active.
    /// </summary>
    public void DisableAllTriggers()
    {
        Collider[]  colliders   = GetComponentsInChildren<Collider>();

        foreach ( Collider col in colliders )
        {
            if ( col.isTrigger )
            {
                col.enabled = false;
            }
        }
    }

    /// <summary>
    /// Tests one bit: itemType 33 with Multicut (32) gives 33 &amp; 32 = 32, so true; None (0) is
    /// always false.
    /// </summary>
    public bool CheckIsItemType( TossableItemTypes checkItemType )
    {
        return ( (itemType & (int)checkItemType) != 0 );
    }

    /// <summary>
    /// Clears completion only; numOfCuts and layers stay as they were, so the next accepted cut
    /// counts on top.
    /// </summary>
    public void OverrideDisableComplete()
    {
        isComplete = false;
    }
}
