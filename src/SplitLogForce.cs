/*
 * Launches a split log piece and fades it out. Awake holds the body kinematic, and DoForce
 * releases it on the first call and pushes it with either a randomized relative force and torque
 * or the fixed DoOldSchoolForce push. A caller then drives ManualUpdate each frame to lower the
 * shared alpha. Once the piece fades out or leaves the vertical band, ResetChanges returns it to
 * its kinematic, opaque starting state, so a later DoForce can launch it again.
 */
using UnityEngine;

public class SplitLogForce : MonoBehaviour
{
    private  const  float   FADE_SPEED                      = 1f;

    public          Vector3     force;
    public          Vector3     randomTorqueAxis;   // A mask of the axis you want to force to use as it's rotation mask, Example ( 1,1,1 ), ( 1,0,1 )
    public          Vector3     randomForceAxis;    // A mask of the axis you want to force to use as it's force mask, Example ( 1,1,1 ), ( 1,0,1 )

    public          Renderer[]  splitLogRenderers;
    public          bool        isOldSchoolForce    = false;
    public          Vector2     oldSchoolForce;     // Manuall tuning of split log outcomes for early logs

    private         bool        isFirstForce                = true;
    public          bool        usePositiveAndNegativeRandom = true;


    private void Awake()
    {
        // Kinematic until the first DoForce, so the piece neither falls nor reacts before it is
        // launched.
        rigidbody.isKinematic = true;
    }

    public void DoForce()
    {
        if ( isFirstForce )
        {
            rigidbody.isKinematic   = false;
            isFirstForce            = false;
        }

        if ( !isOldSchoolForce )
        {
            if ( usePositiveAndNegativeRandom )
            {
                // Adds a random share of up to ±800 on each axis set in randomForceAxis; e.g. mask
                // (1,0,1) with a roll of -0.5 adds (-400,0,-400) to force.
                rigidbody.AddRelativeForce( ( force + ( randomForceAxis * 800f * Random.Range( -1f, 1f ) ) ) );

                // The int overload of Random.Range excludes 1000, so the scale is 0 to 999, times
                // 800, times a roll in [-1,1], applied per masked axis as an impulse.
                rigidbody.AddRelativeTorque( randomTorqueAxis * (float)Random.Range( 0, 1000 ) * 800f * Random.Range( -1f, 1f ), ForceMode.Impulse );
            }
            else
            {
                rigidbody.AddRelativeForce( ( force + ( randomForceAxis * 800f * Mathf.Abs( Random.Range( -1f, 1f ) ) ) ) );
                
                rigidbody.AddRelativeTorque( randomTorqueAxis * (float)Random.Range( 0, 1000 ) * 800f * Mathf.Abs( Random.Range( -1f, 1f ) ), ForceMode.Impulse );
            }
        }
        else
        {
            DoOldSchoolForce();
        }
    }


    private void DoOldSchoolForce()
    {
        bool randomness = true;

        // This local hides the force field; with randomness fixed at true, the z assignment below
        // replaces the flick-plus-bump z with 800 times a roll in [-1,1].
        Vector3 force;
        // Forward left and right flick
        force  = transform.right * Mathf.Sign( oldSchoolForce.x ) * 1000;
        // Forward Bump
        force += transform.forward;
        // Random between to / away from camera
        force.z = 800 * ( randomness == true ? 1 : 0 ) * Random.Range( -1f, 1f );

        rigidbody.AddForce( force );

        rigidbody.AddTorque( Random.Range( -1000, 1000 ), 0, 0, ForceMode.Impulse );
    }

    /// <summary>
    /// Returns true only on the frame the piece is reset. Alpha is read from the first renderer, so
    /// the array needs at least one entry; e.g. alpha 0.3 with delta 0.5 gives -0.2, which resets
    /// instead of applying.
    /// </summary>
    public bool ManualUpdate( float deltaTimeIgnoreFixedTime )
    {
        bool forceReset = false;

        if ( transform.position.y < -4 || transform.position.y > 4 )
        {
            forceReset = true;
        }
        else
        {
            float alpha = splitLogRenderers[0].material.color.a - deltaTimeIgnoreFixedTime * FADE_SPEED;

            if ( alpha <= 0f )
            {
                forceReset = true;
            }
            else
            {
                ApplyAlphaToAllRenderers( alpha );
            }
        }
    
        if ( forceReset )
        {
            ResetChanges();
        }

        return forceReset;
    }

    private void ApplyAlphaToAllRenderers( float alpha )
    {
        Color color;
        foreach ( Renderer splitChildRenderer in splitLogRenderers )
        {
            color = splitChildRenderer.material.color;
            color.a = alpha;
            splitChildRenderer.material.color = color;
        }
    }

    private void ResetChanges()
    {
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;
        ApplyAlphaToAllRenderers( 1f );
        rigidbody.isKinematic = true;
        isFirstForce = true;
    }
}
