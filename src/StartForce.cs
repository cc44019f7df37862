/*
 * At start, applies force once as an impulse when a rigidbody exists.
 */
using UnityEngine;

public class StartForce : MonoBehaviour
{
    public Vector3 force;

    void Start()
    {
        if (rigidbody && force != Vector3.zero)
        {
            rigidbody.AddForce(force, ForceMode.Impulse);
        }
    }
}
