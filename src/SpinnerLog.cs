/*
 * Spins its object around local z at a speed set in Start from the world number and platform. It
 * shows two blur renderers only at normal speed, and a completed cut stops the spin.
 */
using UnityEngine;

public class SpinnerLog : MonoBehaviour {

	private const float LOG_SPIN_SPEED_NORMAL = 3500;
	private const float LOG_SPIN_SPEED_SLOW = 2100;
	private const float LOG_SPIN_SPEED_FAST = 4200;
	
	private Vector3 logSpin;
	
	public Renderer[] blurPlane;
	private bool blurPlaneOn = true;
	
	public int worldNum = 1;
	
	public static float spinnerBeardMultiplier = 1;
	
	public bool isEnabled = true;

	// Use this for initialization
	void Start () {
		
		int direction = 1;
		direction = UnityEngine.Random.Range (0, 2) == 1 ? 1 : -1;
		
		// Degrees per second: world 1 uses 2100, world 3 uses 4200 and others use 3500; on the
		// listed mobile platforms, 3500 becomes about 2365.
		float speed = LOG_SPIN_SPEED_NORMAL;
		
		if(GlobalStorage.Instance.ActiveLevelDetailsObject != null) {
			worldNum = GlobalStorage.Instance.ActiveLevelDetailsObject.WorldLevel.worldNum;
		}
		
		
		if (worldNum == 1) {
			speed = LOG_SPIN_SPEED_SLOW;
		} else if (worldNum == 3) {
			speed = LOG_SPIN_SPEED_FAST;
		}
		
		if (Platforms.platform == Platform.iPhone ||
		    	Platforms.platform == Platform.iPhoneRetina ||
		   	    Platforms.platform == Platform.iPhone5 ||
		    	Platforms.platform == Platform.Android ||
				Platforms.platform == Platform.BB10)
		{
			speed *= 0.6758f;
		}
		
		logSpin = new Vector3 (0, 0, speed * direction);
	}
	
	public void EndFastSpin() {
		isEnabled = false;
	}
	
	public void Cut(TossableItem tossItem) {
		if(tossItem.IsComplete) {
			EndFastSpin();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(isEnabled) {
		
			// deltaTime already shrinks with timeScale, so the doubled multiplier only partly
			// offsets it: at timeScale 0.2 with spinnerBeardMultiplier 1, the log turns at 0.4 of
			// its normal rate.
			bool isInSlowMotion = Time.timeScale < 0.3f;
			float actualSpeedMultipier = 1.0f;
			if(isInSlowMotion){
				actualSpeedMultipier = 2.0f * spinnerBeardMultiplier;
			}
			
			Quaternion rotQuat = Quaternion.Euler(logSpin * 
				(Time.deltaTime * actualSpeedMultipier));
			
			transform.localRotation *= rotQuat;

			if(isInSlowMotion && blurPlaneOn){
				blurPlane[0].enabled = false;
				blurPlane[1].enabled = false;
				blurPlaneOn = false;
			}
			
			// The planes go off below 0.3 and back on above 0.35, so a timeScale between the two
			// leaves them as they were.
			if(Time.timeScale > 0.35f && !blurPlaneOn){
				blurPlane[0].enabled = true;
				blurPlane[1].enabled = true;
				blurPlaneOn = true;
			}
		}
	}
}
