using UnityEngine;

/// <summary>
/// Camera effects on one game camera: shakes, eased turns and zooms, and following a target. They
/// run on real time, so they play at any time scale, and hold while the game is paused. Init
/// records the rest view that ResetAll goes back to.
/// </summary>
public class Camera3DController : MonoBehaviour {
	private const float SHAKE_LENGTH = 0.3f;	// real seconds a shake takes to die out
	private const float FOLLOW_WEIGHT = 0.5f;	// how far toward a followed target the view turns

	private Camera cam;
	private Vector3 restPosition;
	private Quaternion restRotation;
	private float restFieldOfView;

	private Quaternion fromRotation, toRotation;
	private float fromFieldOfView, toFieldOfView;
	private float easeTime, easeLength;		// easeLength 0: no ease running
	private Transform follow;
	private float shakeAmount, shakeTimeLeft, shakeClock;

	public void Init() {
		cam = GetComponent<Camera>();
		restPosition = transform.position;
		restRotation = transform.rotation;
		restFieldOfView = cam.fieldOfView;
		toRotation = restRotation;
		toFieldOfView = restFieldOfView;
	}

	public void ShakeCamera(float amount) {
		shakeAmount = amount;
		shakeTimeLeft = SHAKE_LENGTH;
	}

	/// <summary>
	/// Eases the view to a rotation and field of view over the given real seconds; it ends a follow.
	/// </summary>
	public void EaseTo(Quaternion rotation, float fieldOfView, float time) {
		if (cam == null) {
			return;
		}
		follow = null;
		fromRotation = transform.rotation;
		fromFieldOfView = cam.fieldOfView;
		toRotation = rotation;
		toFieldOfView = fieldOfView;
		easeTime = 0;
		easeLength = Mathf.Max(time, 0.001f);
	}

	public void Zoom(float fieldOfView, float time) {
		EaseTo(toRotation, fieldOfView, time);
	}

	/// <summary>
	/// Zooms to a share of the rest field of view, keeping the rotation being eased to.
	/// </summary>
	public void ZoomBy(float factor, float time) {
		EaseTo(toRotation, restFieldOfView * factor, time);
	}

	public void LookAt(Vector3 point, float time) {
		EaseTo(Quaternion.LookRotation(point - restPosition), toFieldOfView, time);
	}

	/// <summary>
	/// Keeps turning part of the way toward the target until the view is reset or stopped.
	/// </summary>
	public void Follow(Transform target) {
		follow = target;
	}

	/// <summary>
	/// Stops every movement where it is.
	/// </summary>
	public void StopAll() {
		easeLength = 0;
		follow = null;
		shakeTimeLeft = 0;
		if (cam != null) {
			toRotation = transform.rotation;
			toFieldOfView = cam.fieldOfView;
			transform.position = restPosition;
		}
	}

	public void ResetAll(float time) {
		EaseTo(restRotation, restFieldOfView, time);
	}

	void LateUpdate() {
		if (cam == null) {
			return;
		}
		float dt = TimeManager.DeltaTimeIgnoringFixedTime();

		if (follow != null) {
			Quaternion look = Quaternion.Slerp(restRotation, Quaternion.LookRotation(follow.position - restPosition), FOLLOW_WEIGHT);
			transform.rotation = Quaternion.Slerp(transform.rotation, look, Mathf.Min(1f, dt * 8f));
		} else if (easeLength > 0) {
			easeTime += dt;
			float t = Mathf.SmoothStep(0f, 1f, Mathf.Min(1f, easeTime / easeLength));
			transform.rotation = Quaternion.Slerp(fromRotation, toRotation, t);
			cam.fieldOfView = Mathf.Lerp(fromFieldOfView, toFieldOfView, t);
			if (easeTime >= easeLength) {
				easeLength = 0;
			}
		}

		if (shakeTimeLeft > 0) {
			shakeTimeLeft = Mathf.Max(0, shakeTimeLeft - dt);
			shakeClock += dt;
			// A fixed wobble that dies out, so shakes use none of the game's random numbers.
			float strength = shakeAmount * shakeTimeLeft / SHAKE_LENGTH;
			transform.position = restPosition + new Vector3(Mathf.Sin(shakeClock * 71f), Mathf.Cos(shakeClock * 53f), 0) * strength;
		}
	}
}
