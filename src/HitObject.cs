/*
 * Holds one raycast contact with a tossable item: the hit data, whether it marks where the ray
 * entered or left the collider, and the distance from the ray's start point.
 */
using UnityEngine;

public class HitObject
{
    private RaycastHit raycastHit;
    private bool isEntrance;
    private float distanceFromInitalPoint;
    private TossableItem tossItem;

    public HitObject( RaycastHit raycastHit , bool isEntrance , float distanceFromInitalPoint , TossableItem tossItem )
    {
        this.raycastHit = raycastHit;
        this.isEntrance = isEntrance;
        this.distanceFromInitalPoint = distanceFromInitalPoint;
        this.tossItem = tossItem;
    }

    public RaycastHit RaycastHit
    {
        get
        {
            return raycastHit;
        }
    }

    public bool IsEntrance
    {
        get
        {
            return isEntrance;
        }
    }

    /// <summary>
    /// Computed from isEntrance rather than stored, so it is always the opposite of IsEntrance.
    /// </summary>
    public bool IsExit 
    {
        get
        {
            return !isEntrance;
        }
    }

    public float DistanceFromInitalPoint
    {
        get
        {
            return distanceFromInitalPoint;
        }
    }

    public TossableItem TossItem
    {
        get
        {
            return tossItem;
        }
    }

    /// <summary>
    /// Reads the name from the hit's collider on every call.
    /// </summary>
    public string ColliderName
    {
        get
        {
            return raycastHit.collider.name;
        }
    }

}
