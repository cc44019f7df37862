using UnityEngine;

/// <summary>
/// The goal panel's own dimming overlay: FadePlane's easing, but any number may exist (FadePlane
/// keeps one per scene).
/// </summary>
public class GoalFadePlane : MonoBehaviour {
	private const float alphaLerpTime = 0.2f;

	private Renderer r;

	private float alpha;		//this is the alpha the renderer readily has
	private float targetAlpha;	//this is the alpha value we are easing to

	/// <summary>
	/// Applied to the plane at once.
	/// </summary>
	public float Alpha {
		get {
			return alpha;
		} set {
			alpha = value;

			if (r != null) {
				r.material.color = new Color (0, 0, 0, alpha);
			}
		}
	}

	/// <summary>
	/// Alpha eases toward this value every frame.
	/// </summary>
	public float TargetAlpha {
		get {
			return targetAlpha;
		} set {
			targetAlpha = value;
		}
	}

	void Awake() {
		r = renderer;
		Alpha = 0;
		TargetAlpha = 0;
	}

	void Update() {
		// Moves 20% of the remaining distance each frame, like FadePlane.
		alpha = Mathf.Lerp (alpha, targetAlpha, alphaLerpTime);
		r.material.color = new Color(0, 0, 0, alpha);

		// A nearly clear plane is not drawn.
		r.enabled = alpha > 0.01f;
	}
}
