/*
 * Controls a tossed maple syrup jug, reusing TossableItem's cut handling while removing the jug
 * once it leaves the play area. Update lowers its mass once it starts falling and destroys it
 * below -4 or above 3 on the y axis, and it stops doing so after the jug is cut.
 */
using UnityEngine;

public class MapleSyrupTossableItem : TossableItem
{
    MapleSyrupJug cachedMapleSyrupJugReference; // cached reference
    [HideInInspector] public LogTosser logTosserBackup;
    
    /// <summary>
    /// Hands the jug to the physics engine and logs an error when the linked toss object did not
    /// record a successful cut.
    /// </summary>
    public override void TriggerSplit( Vector3 hitPos )
    {
        this.rigidbody.isKinematic = false;

        if ( tossObj != null )
        {
            if ( tossObj.CutStatus != TossObject.CutStatuses.Success )
            {
                Debug.LogError( "Error Update Cut Status In Maple Syrup Is Broken" );
            }
        }
    }

    /// <summary>
    /// Looks up the MapleSyrupJug component on the first frame that runs and reuses it afterwards.
    /// </summary>
    void Update()
    {
        if ( cachedMapleSyrupJugReference == null )
        {
            cachedMapleSyrupJugReference = gameObject.GetComponent<MapleSyrupJug>();
        }

        if ( cachedMapleSyrupJugReference.wasCut )
        {
            return;
        }

        if ( rigidbody.velocity.y <= 0 )
        {
            // Runs once, when the jug first stops rising.
            if ( !wasMassReduced )
            {
                rigidbody.mass = 0.01f;
                wasMassReduced = true;
            }

            if ( this.gameObject.transform.position.y < -4f )
            {
                RemoveFromSceneAndDestroy();
            }
        }
        else if ( this.gameObject.transform.position.y > 3f )
        {
            RemoveFromSceneAndDestroy();
        }
    }

    /// <summary>
    /// Tells the tosser about the cut, then moves the reference to logTosserBackup so it is still
    /// reachable after logTosser is cleared.
    /// </summary>
    public void MarkAsDestroy()
    {
        // this means it's been cut
        logTosser.MapleSyrupJugCut();
        logTosserBackup = this.logTosser;
        logTosser = null;
    }
}
