/*
 * Saves a rigidbody's linear and angular velocity so it can be frozen as kinematic and later
 * resumed with the same motion. RestoreVelocity does nothing until StoreVelocity has run once, and
 * skips restoring when the TossableItem on the same object reports IsComplete.
 */
using UnityEngine;

public class VelocitySaver : MonoBehaviour 
{
	private Vector3 vel;
	private Vector3 angularVel;
	
	private bool beenStored;
	
	public void StoreVelocity()
	{
		if(rigidbody == null)
			return;
		
		vel = rigidbody.velocity;
		angularVel = rigidbody.angularVelocity;
		
		beenStored = true;
	}
	
	public void RestoreVelocity()
	{
		if(!beenStored)
			return;
		
		if(rigidbody == null)
			return;
		
		if(!transform.GetComponent<TossableItem>().IsComplete)
		{
			rigidbody.isKinematic = false;
			rigidbody.velocity = vel;
			rigidbody.angularVelocity = angularVel;
			rigidbody.WakeUp();
		}
	}
	
	public void SetKinematic(bool doKinematic)
	{
		if(rigidbody == null)
			return;
		
		rigidbody.isKinematic = doKinematic;
	}
	
	public void OnCollisionStay(Collision collision)
	{
		if(collision.rigidbody == null || rigidbody == null)
			return;
		
		// While this body is kinematic, each contact step cuts a touching dynamic body's speeds to
		// a tenth, e.g. 10 becomes 1, then 0.1.
		if(rigidbody.isKinematic && !collision.rigidbody.isKinematic)
		{
			collision.rigidbody.velocity = collision.rigidbody.velocity * .1f;
			collision.rigidbody.angularVelocity = collision.rigidbody.angularVelocity * .1f;
		}
	}
}
