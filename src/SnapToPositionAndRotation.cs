/*
 * Each frame moves the object a fraction lerpSpeed of the way toward a fixed position and z angle;
 * a lerpSpeed of 0 stops it. The x and y angles keep the values read in Start.
 */
using UnityEngine;

public class SnapToPositionAndRotation : MonoBehaviour {

    public float lerpSpeed;
    public Vector3 position;
    public Vector3 eulerAngles;
    private Vector3 currEulerAngle;

    void Start()
    {
        currEulerAngle = transform.eulerAngles;
    }

	// Update is called once per frame
	void Update () {
        if(lerpSpeed != 0)
        {
            transform.position = Vector3.Lerp(transform.position, position, lerpSpeed);
            currEulerAngle.z = Mathf.LerpAngle(currEulerAngle.z, eulerAngles.z, lerpSpeed);
            transform.eulerAngles = currEulerAngle;
        }	
	}
}
