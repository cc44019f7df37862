using UnityEngine;

/// <summary>
/// This is a temporily class to hold the impact object when the certain impact zone has been hit,
/// So it can be played back in sequence when tosser has been released.
/// </summary>
public class PlayBackImpactObject 
{
    /// <summary>
    /// Start and Complete values come in pairs. InstantSuccess and ForceBreak belong to neither, so
    /// both helpers below return false for them.
    /// </summary>
    public enum ImpactTypes
    {
        SuccessStart,
        SuccessComplete,
        FailureStart,
        FailureComplete,
        StepStart,
        StepComplete,
        InstantSuccess,
        ForceBreak
    }

    public enum BonusTypes
    {
        None,
        StraightShot,
        MapleShot,
        SmoothMove,
        Penalty
    }

    private GameObject impactObj;
    private int tossableItemType;
    private ImpactTypes impactType;
    private Vector3 impactPoint;
    private BonusTypes bonusType;
    private Collider impactCollider;

    /// <summary>
    /// bonusType starts as None, the first enum value.
    /// </summary>
    public PlayBackImpactObject(GameObject impactObj, int tossableItemType, ImpactTypes impactType, Vector3 impactPoint, Collider impactCollider)
    {
        this.impactObj = impactObj;
        this.tossableItemType = tossableItemType;
        this.impactType = impactType;
        this.impactPoint = impactPoint;
        this.impactCollider = impactCollider;
    }

    public GameObject ImpactObj
    {
        get
        {
            return impactObj;
        }
    }

    public int TossableItemType
    {
        get
        {
            return tossableItemType;
        }
    }

    /// <summary>
    /// Type, point and bonus can change after creation; the object, item type and collider cannot.
    /// </summary>
    public ImpactTypes ImpactType
    {
        get
        {
            return impactType;
        }
        set
        {
            impactType = value;
        }
    }

    public Vector3 ImpactPoint
    {
        get
        {
            return impactPoint;
        }
        set
        {
            impactPoint = value;
        }
    }

    public BonusTypes BonusType
    {
        get
        {
            return bonusType;
        }
        set
        {
            bonusType = value;
        }
    }

    public Collider ImpactCollider
    {
        get
        {
            return impactCollider;
        }
    }

    /// <summary>
    /// True only for the three Start values.
    /// </summary>
    public static bool IsImpactTypeStart(ImpactTypes impactType)
    {
        return impactType == ImpactTypes.SuccessStart || impactType == ImpactTypes.StepStart || impactType == ImpactTypes.FailureStart;
    }

    public static bool IsImpactTypeComplete(ImpactTypes impactType)
    {
        return impactType == ImpactTypes.SuccessComplete || impactType == ImpactTypes.StepComplete || impactType == ImpactTypes.FailureComplete;
    }

    
}
