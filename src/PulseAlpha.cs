using UnityEngine;

/// <summary>
/// Pulses the alpha of this object's material between minAlpha and the alpha it started with;
/// Revert puts the starting alpha back.
/// </summary>
public class PulseAlpha : MonoBehaviour {
	public float minAlpha = 0.25f;
	public float pulsesPerSecond = 1f;

	private float startAlpha = -1f;	// read on first use

	void Update() {
		Color c = renderer.material.color;
		if (startAlpha < 0f) {
			startAlpha = c.a;
		}
		// Follows a cosine from the full alpha down to minAlpha and back, once per period.
		float t = (1f - Mathf.Cos(Time.time * pulsesPerSecond * 2f * Mathf.PI)) * 0.5f;
		c.a = Mathf.Lerp(startAlpha, minAlpha, t);
		renderer.material.color = c;
	}

	public void Revert() {
		if (startAlpha >= 0f) {
			Color c = renderer.material.color;
			c.a = startAlpha;
			renderer.material.color = c;
		}
	}
}
