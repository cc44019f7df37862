using UnityEngine;

// Helper class for whether a finger is touching the screen.
// Used for swipe detection.
public class TouchInfo {
	/// <summary>
	/// Screen position where the finger came down; direction is measured from here.
	/// </summary>
	public Vector2 touchStart;
	public bool isTouching;
	
	//Default constructor.
	//Default touchInfo to false and set touchStart to 0.
	//touchStart's values will be changed in the touch detection function when a touch happens.
	public TouchInfo() {
			touchStart = Vector2.zero;
			isTouching = false;
	}
}

public class SwipeDetection : MonoBehaviour {
	
	public delegate void SwipeRightHandler ();
	public delegate void SwipeLeftHandler ();
	public delegate void SwipeUpHandler ();
	public delegate void SwipeDownHandler ();
	
	public event SwipeUpHandler SwipeUp;
	public event SwipeDownHandler SwipeDown;
	public event SwipeLeftHandler SwipeLeft;
	public event SwipeRightHandler SwipeRight;
	
	/// <summary>
	/// Both limits are in screen pixels, so a swipe covers a smaller share of the screen on
	/// high-resolution displays.
	/// </summary>
	private const float SWIPE_DISTANCE_MIN = 100.0f;
	private const float SWIPE_VARIANCE_MAX = 75.0f;
	
	private TouchInfo[] touchDetails;
	
	private static SwipeDetection instance;
	
	public static SwipeDetection Instance {
			get { return instance; }
	}
	
	void Awake() {
			//If instance is not set (meaning no instances exist), set instance to this instance.
			if (instance == null) {
					instance = this;
			}
			
			// One slot per finger ID 0 to 2; Input.touches is left as soon as a higher ID shows
			// up.
			touchDetails = new TouchInfo[3];
			
			for(int i = 0; i < touchDetails.Length; i ++) {
				touchDetails[i] = new TouchInfo();
			}
	}
	
	
	// Update is called once per frame
	void Update () {
	
			DetectSwipes ();
	}
	
	
	/**
	 * I use touchDetails stuff to recognize more than one swipe at a time.
	 * 
	 * Gets touches.
	 * Cycles through all of the touches on the screen at a given time.
	 * Finger ID matching is for multi-touch.
	 * Then check for immediate finger contact.
	 * Then check for finger slide and release.
	 * Then calculate values to see if it indeed was a swipe.
	 **/
	
	void DetectSwipes () {
		
		// Only one or two fingers at a time are handled; three or more are ignored.
		if (Input.touchCount > 0 && Input.touchCount < 3) {
				//Get the touches.
				//Cycle through all of the touches.
				foreach (Touch touch in Input.touches) {
						if (touch.fingerId > touchDetails.Length - 1) {
							return;
						}
						
						//Matching finger ID's.
						//Immediate finger contact.
						//Set the starting point of the swipe.
						if (touch.phase == TouchPhase.Began) {
								touchDetails[touch.fingerId].isTouching = true;
								touchDetails[touch.fingerId].touchStart = touch.position;
						}
						else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
								touchDetails[touch.fingerId].isTouching = false;
						}
						
						//Check for finger slide and release.
						if (touchDetails[touch.fingerId].isTouching) {
								Vector2 direction = touch.position - touchDetails[touch.fingerId].touchStart;
								
								// Needs more than 100 px along one axis while the other stays
								// under 75 px; for example, (-120, 40) counts as a left swipe.
								if (direction.x < -SWIPE_DISTANCE_MIN && Mathf.Abs (direction.y) < SWIPE_VARIANCE_MAX) {	
										if (SwipeLeft != null) {
												SwipeLeft ();
										}
										
								}
								else if (direction.x > SWIPE_DISTANCE_MIN && Mathf.Abs (direction.y) < SWIPE_VARIANCE_MAX) {
										if (SwipeRight != null) {
												SwipeRight ();
										}
								}
								else if (direction.y < -SWIPE_DISTANCE_MIN && Mathf.Abs (direction.x) < SWIPE_VARIANCE_MAX) {
										if (SwipeDown != null) {
												SwipeDown ();
										}
								}
								else if (direction.y > SWIPE_DISTANCE_MIN && Mathf.Abs (direction.x) < SWIPE_VARIANCE_MAX) {
										if (SwipeUp != null) {
												SwipeUp ();
										}
								}
								else if (Mathf.Abs (direction.x) < SWIPE_VARIANCE_MAX || Mathf.Abs (direction.y) < SWIPE_VARIANCE_MAX) {
									continue;
								}
								//This settings is made so that multiple swipes can be accomplished.
								touchDetails[touch.fingerId].isTouching = false;
						}
				}
		}
	}
}
