using UnityEngine;

/// <summary>
/// A black full-screen overlay whose alpha eases toward TargetAlpha every frame.
/// </summary>
public class FadePlane : MonoBehaviour {
	private const float alphaLerpTime = 0.2f;

	private Renderer r;
	
	private float alpha;		//this is the alpha the renderer readily has
	private float targetAlpha;	//this is the alpha value we are easing to
	
	/// <summary>
	/// the alpha of this fade plane
	/// </summary>
	/// <value>the alpha of the plane that is applied immediately to the color's alpha</value>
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

	///<summary>
	/// the target alpha to ease into
	/// </summary>
	/// <value>the alpha of the plane which does not apply immediately, values from Alpha are lerped to this value</value>
	public float TargetAlpha {
		get {
			return targetAlpha;
		} set {
			targetAlpha = value;
		}
	}

	/// <summary>
	/// Finds the plane on first use if Awake has not set it yet; returns null if there is no plane
	/// in the scene.
	/// </summary>
	private static FadePlane singleton;
	public static FadePlane Singleton {
		get {
			if (singleton == null) {
				singleton = GameObject.FindObjectOfType (typeof(FadePlane)) as FadePlane;
			}
			
			return singleton;
		}
	}
	
	void Awake() {
		r = renderer;

		if (singleton == null) {
			singleton = this;
		} else if (singleton != this) {
			Destroy(this.gameObject);
			return;
		}

		Alpha = 0;
		TargetAlpha = 0;
	}

	/// <summary>
	/// Each newly loaded level starts fully clear.
	/// </summary>
	private void OnLevelWasLoaded (int levelNum) {
		Alpha = 0;
		TargetAlpha = 0;
	}
	
	void Update() {
		// Moves 20% of the remaining distance each frame, so the speed depends on frame rate: from
		// 0 to 1 the alpha is 0.2, then 0.36, then 0.488.
		alpha = Mathf.Lerp (alpha, targetAlpha, alphaLerpTime);
		r.material.color = new Color(0, 0, 0, alpha);
		
		// Below 0.01 the renderer is turned off, so a nearly clear plane is not drawn.
		if (alpha <= 0.01) {
			r.enabled = false;
		} else {
			r.enabled = true;
		}
	}
	
	void OnDestroy () {
		if (singleton == this) {
			singleton = null;
		}
	}
}
