using UnityEngine;

/// <summary>
/// Spins the object around the ticked axes, either by setting the transform each frame or, with
/// doRigidbody, by easing the rigidbody rotation in FixedUpdate.
/// </summary>
public class RotateMe : MonoBehaviour 
{
	
	public bool doRigidbody;
	
	public bool x;
	public bool y;
	public bool z;
	
	public float speed;
	public Vector3 individualSpeeds;
	
	bool useGlobalSpeed;
	
	// Update is called once per frame
	void Update () 
	{
		// Once speed has been non-zero, useGlobalSpeed stays true for the life of the component,
		// even if speed is later set back to zero; FixedUpdate reads it too.
		if(speed != 0)
		{
			useGlobalSpeed = true;
		}
		
		if(doRigidbody)
			return;
		
		Vector3 rotVec = Vector3.zero;
		
		if(x)
		{
			rotVec = new Vector3((useGlobalSpeed?speed:individualSpeeds.x) * Time.deltaTime,0,0);
			transform.Rotate(rotVec);
		}
		
		if(y)
		{
			rotVec = new Vector3(0,(useGlobalSpeed?speed:individualSpeeds.y) * Time.deltaTime,0);
			transform.Rotate(rotVec);
		}
		
		if(z)
		{
			rotVec = new Vector3(0,0,(useGlobalSpeed?speed:individualSpeeds.z) * Time.deltaTime);
			transform.Rotate(rotVec);
		}
	}
	
	/// <summary>
	/// Only one axis is applied here, with x taking priority over y and y over z, unlike Update
	/// which applies every ticked axis.
	/// </summary>
	void FixedUpdate () 
	{
		if(!doRigidbody)
			return;
		
		Vector3 rotVec = Vector3.zero;
		
		if(x)
		{
			rotVec = new Vector3((useGlobalSpeed?speed:individualSpeeds.x) * Time.deltaTime,0,0);
		}
		else if(y)
		{
			rotVec = new Vector3(0,(useGlobalSpeed?speed:individualSpeeds.y) * Time.deltaTime,0);
		}
		else if(z)
		{
			rotVec = new Vector3(0,0,(useGlobalSpeed?speed:individualSpeeds.z) * Time.deltaTime);
		}
		
		// The slerp factor uses Mathf.Abs(speed), so with speed at zero the rotation never changes
		// even when individualSpeeds are set.
		rigidbody.rotation = Quaternion.Slerp(rigidbody.rotation, rigidbody.rotation * Quaternion.Euler(rotVec), Time.deltaTime*Mathf.Abs(speed));
	}
	
}
