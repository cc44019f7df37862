/// <summary>
/// A plain data record for one tossed item. It holds the item index, launch position, starting and
/// launch angles, force, torque and time delay, plus per-toss settings such as gravity scale,
/// animation and special index, and how a cut on the item ended. Clone builds a new record with the
/// same values and the same children array reference, so nested tosses are shared between the copy
/// and the original.
/// </summary>
public class TossObject
{
    /// <summary>
    /// Sets the seven launch values. The other fields keep their defaults: no multi-cuts, full
    /// gravity (1), animation index -1, special index 0 and cut status None.
    /// </summary>
    public TossObject(int itemIndex, float launchPosition, float startingItemAngle, float launchAngle, float launchForce, float launchTorque, float timeDelay)
    {
        this.itemIndex = itemIndex;
        this.launchPosition = launchPosition;
        this.startingItemAngle = startingItemAngle;
        this.launchAngle = launchAngle;
        this.launchForce = launchForce;
        this.launchTorque = launchTorque;
        this.timeDelay = timeDelay;
    }

    /// <summary>
    /// Leaves every launch value at zero with the same defaults, for callers that fill in the
    /// properties afterwards.
    /// </summary>
    public TossObject()
    {
    }

    public enum CutStatuses { None, Success, Failure, NotApplicable }

    public int TossableItemType { get; set; }

    int itemIndex;

    public int ItemIndex
    {
        get { return itemIndex; }
        set { itemIndex = value; }
    }

    float launchPosition;

    public float LaunchPosition
    {
        get { return launchPosition; }
        set { launchPosition = value; }
    }

    float startingItemAngle;

    public float StartingItemAngle
    {
        get { return startingItemAngle; }
        set { startingItemAngle = value; }
    }

    float launchAngle;

    public float LaunchAngle
    {
        get { return launchAngle; }
        set { launchAngle = value; }
    }

    float launchForce;

    public float LaunchForce
    {
        get { return launchForce; }
        set { launchForce = value; }
    }

    float launchTorque;

    public float LaunchTorque
    {
        get { return launchTorque; }
        set { launchTorque = value; }
    }

    float timeDelay;

    public float TimeDelay
    {
        get { return timeDelay; }
        set { timeDelay = value; }
    }

    int multiCutCount = 0;

    public int MultiCutCount
    {
        get { return multiCutCount; }
        set { multiCutCount = value; }
    }

    float percentGravity = 1f;

    public float PercentGravity
    {
        get { return percentGravity; }
        set { percentGravity = value; }
    }

    int animationIndex = -1;

    public int AnimationIndex
    {
        get { return animationIndex; }
        set { animationIndex = value; }
    }

    int specialIndex = 0;

    public int SpecialIndex
    {
        get { return specialIndex; }
        set { specialIndex = value; }
    }

    public TossObject Clone()
    {
        TossObject clone = new TossObject(itemIndex, launchPosition, startingItemAngle, launchAngle, launchForce, launchTorque, timeDelay);
        clone.MultiCutCount = multiCutCount;
        clone.PercentGravity = percentGravity;
        clone.AnimationIndex = animationIndex;
        clone.SpecialIndex = specialIndex;
        clone.UpdateCutStatus(cutStatus);
        clone.TossableItemType = TossableItemType;
        // Only the array reference is copied, so replacing an element in either object's children
        // is seen by both.
        clone.children = children;
        return clone;
    }

    /// <summary>
    /// Readable through CutStatus but changed only by UpdateCutStatus, which Clone also uses to
    /// carry the status over.
    /// </summary>
    CutStatuses cutStatus = CutStatuses.None;
    public CutStatuses CutStatus
    {
        get { return cutStatus; }
    }

    public void UpdateCutStatus(CutStatuses newCutStatus)
    {
        cutStatus = newCutStatus;
    }

    public TossObject[] children;
}
