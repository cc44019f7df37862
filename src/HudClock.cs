using UnityEngine;

public class HudClock : MonoBehaviour
{
	public GameObject clockMain;
	public GameObject clockHandLarge;
	public GameObject clockHandSmall;
	
	private bool handsSpinning = false;
	
	
	// Use this for initialization
	void Start ()
	{
		StartHands();
	}
	
	// Update
	void Update ()
	{
		if(handsSpinning)
		{
			SpinHands();
		}
	}
	
	// Start spinning hands
	public void StartHands()
	{
		handsSpinning = true;
	}
	
	// Stop spinning hands
	public void StopHands()
	{
		handsSpinning = false;
	}
	
	// Spin hands
	void SpinHands()
	{
		Vector3 smallRot = clockHandSmall.transform.localRotation.eulerAngles;
		Vector3 largeRot = clockHandLarge.transform.localRotation.eulerAngles;
		
		// Per frame, the small hand aims 10 degrees and the large one 40 degrees clockwise, each
		// eased over 0.5 s, so both keep spinning.
		smallRot.z += -10f;
		largeRot.z += -40f;

		iTween.RotateUpdate(clockHandSmall, iTween.Hash("islocal", true, "rotation", smallRot, "time", 0.5f));
		iTween.RotateUpdate(clockHandLarge, iTween.Hash("islocal", true, "rotation", largeRot, "time", 0.5f));
	}
}
