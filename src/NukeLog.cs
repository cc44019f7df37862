/*
 * Destroys a log once it leaves the area between -4 and 3 on y or moves past 8 on z, and knocks it
 * forward and slightly upward whenever it collides.
 */
using UnityEngine;

public class NukeLog : MonoBehaviour
{
    public bool checkForDelete = true;
	// Update is called once per frame
	void Update ()
	{
	    if ( checkForDelete )
	    {
            if ( this.gameObject.transform.position.y < -4f )
            {
                Destroy( this.gameObject );
            }

            if ( this.gameObject.transform.position.y > 3f )
            {
                Destroy( this.gameObject );
            }

            if ( this.gameObject.transform.position.z > 8f )
            {
                Destroy( this.gameObject );
            }
	    }
	}

    /// <summary>
    /// Both pushes are impulses applied on each new contact.
    /// </summary>
    void OnCollisionEnter( Collision collision )
    {
        this.rigidbody.AddForce( Vector3.forward * 2 , ForceMode.Impulse );
        this.rigidbody.AddForce( Vector3.up * 0.5f , ForceMode.Impulse );
    }
}
