/*
 * Scales the gravity on this rigidbody by adding an opposing acceleration each physics step:
 * percentGravity 0.25 adds -0.75 × gravity, leaving a quarter. At exactly 1 the component disables
 * itself, and no force is added during slow time.
 */
using UnityEngine;
 
[RequireComponent (typeof (Rigidbody))]
public class GravityModifier : MonoBehaviour
{
    public float percentGravity = 1.0f;
     
    private Vector3 appliedForce;
    private Rigidbody localRigidbody;
     
    void Start()
    {
        appliedForce = Physics.gravity * -(1.0f - percentGravity);
        localRigidbody = this.rigidbody;
         
        if(percentGravity == 1.0f)
            enabled = false;
    }
     
    void FixedUpdate()
    {
		if (!TimeManager.isSlowTime)
		{
			localRigidbody.AddForce(appliedForce, ForceMode.Acceleration);
		}
    }
}
