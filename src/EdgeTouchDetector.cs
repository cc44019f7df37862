/*
 * Works on mobile only, watching for a held touch that slides off the screen edge. Update records
 * the held position. SetOffScreen starts a real-time clock, and after 0.5 seconds off screen
 * Update forces InteractionController's button-up. IsNearEdge also sets the exit point, and
 * together with IsImproperReturnFromEdge it lets callers judge whether a returning touch came back
 * near where it left.
 */
using UnityEngine;

public class EdgeTouchDetector : MonoBehaviour {

	/// <summary>
	/// These are percents of screen size: on a 1000-pixel-wide screen the edge bands are x below 50
	/// or above 950, and a return may land up to 150 pixels from the exit point.
	/// </summary>
	private float edgeOfScreenPercent = 5f;
	private float acceptableOffScreenMovementPercent = 15;
	private float acceptableOffScreenSeconds = 0.5f;

	private bool isOffScreen = false;
	private float offTimer = 0f;

	private Vector3 lastTouchPosition = Vector3.zero;
	private Vector3 pointOfExit;
	private float startOffscreenTime = 0f;

	private bool debug = false;

	private bool isMobile = false;

	void Start() {
		isMobile = Utilities.IsMobile;
	}

	void Update() {

		if (!isMobile) {
			return;
		}

		if ((lastTouchPosition != Input.mousePosition) && (!IsNearEdge())) {
			isOffScreen = false;
		}

		if (Input.GetMouseButton(0)) {
			lastTouchPosition = Input.mousePosition;
		}

		if (isOffScreen) {
			offTimer = Time.realtimeSinceStartup - startOffscreenTime;
		}

		if (offTimer > acceptableOffScreenSeconds) {
			startOffscreenTime = Time.realtimeSinceStartup;
			isOffScreen = false;
			InteractionController.singleton.GeneralButtonUp();
			offTimer = 0f;
		}
	}

	public bool IsReturningFromEdge(Vector3 position) {
		return (isOffScreen && IsNearEdge(position));
	}

	public bool IsNearEdge(Vector3 position) {
		bool nearEdge = false;


		if (position.x < (ScreenEx.width * (edgeOfScreenPercent / 100))) {
			nearEdge = true;
		}

		if (position.x > (ScreenEx.width * ((100 - edgeOfScreenPercent) / 100))) {
			nearEdge = true;
		}

		if (position.y < (ScreenEx.height * (edgeOfScreenPercent / 100))) {
			nearEdge = true;
		}

		if (position.y > (ScreenEx.height * ((100 - edgeOfScreenPercent) / 100))) {
			nearEdge = true;
		}

		// The exit point is only taken while on screen, so it stays fixed once the touch is off.
		if (nearEdge && !isOffScreen) {
			pointOfExit = lastTouchPosition;
		}
		return nearEdge;
	}

	public bool IsImproperReturnFromEdge() {
		float diff = (Input.mousePosition - pointOfExit).magnitude;
		float maxDiff = ScreenEx.width * (acceptableOffScreenMovementPercent / 100);

		if (diff > maxDiff) {
			if (debug) {
			}
			return true;
		}

		return isOffScreen && !IsNearEdge();
	}

	public bool IsTimedOut() {
		bool timedOut = offTimer >= acceptableOffScreenSeconds;

		if (debug) {
		}

		return timedOut;
	}

	public bool IsNearEdge() {
		return IsNearEdge(lastTouchPosition);
	}

	public void SetOffScreen() {
		// Won't restart while the timer is at or past its limit.
		if (offTimer >= acceptableOffScreenSeconds) {
			return;
		}

		isOffScreen = true;
		startOffscreenTime = Time.realtimeSinceStartup;
	}

	public void SetOnScreen() {
		isOffScreen = false;
	}

	public bool IsOffScreen() {
		return isOffScreen;
	}
}
