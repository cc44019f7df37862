/*
 * Pulses the alpha of each material with a _Color property between 0 and 0.25 until Stop halts the
 * pulse and clears alpha to 0.
 */
using UnityEngine;
using System.Collections;

public class FlashFade : MonoBehaviour {
	private readonly float maxAlpha = 0.25f;
	private readonly float speed = 5f;

	void Start() {
		StartCoroutine("Flash");
	}

	private IEnumerator Flash() {
		while(true) {
			foreach(Material mat in renderer.materials) {
				if(mat.HasProperty("_Color")) {
					float inverseTimeScale = Time.timeScale == 0f ? 0f : 1f / Time.timeScale;
					
					// At speed 5 and timeScale 1 one pulse lasts 0.4 seconds; at timeScale 0 the
					// factor is 0, so alpha holds at 0.25.
					float newAlpha = (Mathf.Cos(Time.time * speed * inverseTimeScale * Mathf.PI) + 1) / 2f;
					newAlpha *= maxAlpha;
					mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, newAlpha);
				}
			}

			yield return null;
		}
	}

	public void Stop() {
		StopCoroutine("Flash");
		foreach(Material mat in renderer.materials) {
			if(mat.HasProperty("_Color")) {
				mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, 0f);
			}
		}
	}
}
