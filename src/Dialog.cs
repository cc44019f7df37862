/*
 * Drives a dialog bar whose width (its x scale) opens and closes while its text mesh fades.
 * BeginSlide runs two coroutines at once. FadeTextDown fades any visible text out. SlideIn shrinks
 * the bar to zero and, if a character was given, sets portrait and text, grows the bar back to
 * full width, waits for the fade-out flag, fades the new text in and raises ExtendedComplete.
 * Start leaves the bar closed and the text invisible.
 */
using UnityEngine;
using System.Collections;

public class Dialog : MonoBehaviour {
	public tk2dTextMesh tm;
	public Transform bar;
	public Renderer face;
	public Material[] faceMaterials;

	public delegate void EventHandler(Dialog dialog);
	public event EventHandler ExtendedComplete;

	/// <summary>
	/// Shared between the two coroutines: SlideOut holds the full bar until this turns true, so the
	/// new text never starts fading in while the old fade-out is still running.
	/// </summary>
	private bool isTextFadeDownComplete = false;

	void Start() {
		Vector3 newScale = bar.localScale;
		newScale.x = 0f;
		bar.localScale = newScale;

		Color col = tm.color;
		col.a = 0f;
		tm.color = col;

		Color col2 = tm.color2;
		col2.a = 0f;
		tm.color2 = col2;

		tm.Commit();
	}

	public void SetText(string text) {
		tm.text = text;
		tm.Commit();
	}

	public void SetPortrait(string characterName) {
		if(characterName == "Jack") {
			face.renderer.material = faceMaterials[0];
		} else if(characterName == "Buck") {
			face.renderer.material = faceMaterials[1];

			Vector3 newScale = face.transform.localScale;
			newScale.x = 3.5f;
			face.transform.localScale = newScale;

			Vector3 newPos = face.transform.localPosition;
			newPos.x = 0.57f;
			face.transform.localPosition = newPos;
		} else {
			
		}
	}

	public void BeginSlide() {
		BeginSlide(string.Empty, string.Empty);
	}

	public void BeginSlide(string character, string text) {
		// Cleared before the coroutines start, since a previous slide leaves it true.
		isTextFadeDownComplete = false;
		StartCoroutine(FadeTextDown());
		StartCoroutine(SlideIn(character, text));
	}

	IEnumerator FadeTextDown() {
		if(tm.color.a > 0f) {
			yield return StartCoroutine(Utilities.FadeTK2DTextMeshWithDeltaTime(tm, 600f, true));
		}
		isTextFadeDownComplete = true;
		yield return true;
	}

	IEnumerator SlideOut() {
		while(true) {
			if(bar.localScale.x >= 1f) {
				Vector3 newScale = bar.localScale;
				newScale.x = 1f;
				bar.localScale = newScale;

				while(!isTextFadeDownComplete) {
					yield return null;
				}
				
				yield break;
			} else {
				Vector3 newScale = bar.localScale;
				newScale.x += Time.deltaTime * 11f;
				bar.localScale = newScale;
			}

			yield return null;
		}
	}

	IEnumerator SlideIn(string character, string text) {
		while(true) {
			if(bar.localScale.x <= 0f) {
				Vector3 newScale = bar.localScale;
				newScale.x = 0f;
				bar.localScale = newScale;

				if(character != string.Empty) {
					SetPortrait(character);
					SetText(text);
					yield return StartCoroutine(SlideOut());
					yield return StartCoroutine(Utilities.FadeTK2DTextMeshWithDeltaTime(tm, 400f, false));
					ExtendedComplete(this);
				}

				yield break;
			} else {
				Vector3 newScale = bar.localScale;
				newScale.x -= Time.deltaTime * 11f;
				bar.localScale = newScale;
			}

			yield return null;
		}
	}
}
