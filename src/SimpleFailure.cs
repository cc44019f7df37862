/*
 * Plays a failed item's exit. Failure stops the optional animation and shake, hides the listed
 * objects, turns colliders into triggers and sinks the object 2 units over one real-time second.
 * After 0.3 s it fades the renderers and destroys the object when a fade ends, or at once if
 * nothing can fade.
 */
using UnityEngine;
using System.Collections;

public class SimpleFailure : MonoBehaviour {

	public GameObject[] disableOnFailureArray;
	public Shake disableShake;
	public bool isAnimationToStop;
	
	public void Failure() {

		if(isAnimationToStop && animation != null && animation.isPlaying) {
			animation.Stop();
		}
		
		foreach(GameObject go in disableOnFailureArray) {
			if(go) {
				go.SetActive(false);
			}
		}
		
		if(disableShake != null) {
			disableShake.ResetLocalPos();
			disableShake.enabled = false;
		}
		
		Collider[] cols = GetComponentsInChildren<Collider>();
		foreach(Collider col in cols) {
			// As triggers, the colliders no longer block other bodies while the object sinks.
			col.isTrigger = true;
		}
		
		float verticalMovement = 2.0f;
		iTween.MoveTo(gameObject, iTween.Hash("y", transform.position.y -  verticalMovement, "time", 1f,
		              "ignoretimescale", true, "easetype", iTween.EaseType.easeInQuad));
		
		StartCoroutine(FadeAndDestroyLog(0.3f));
	}
	
	public IEnumerator FadeAndDestroyLog(float delay)
	{
		yield return StartCoroutine(Utilities.WaitForRealtime(delay));
		
		FadeAndDestroyLog();
	}
	
	public void FadeAndDestroyLog()
	{
		Renderer[] rends = gameObject.GetComponentsInChildren<Renderer>();
		
		bool missingColor = false;
		bool fading = false;
		
		foreach(Renderer r in rends) {
			missingColor = false;
			for(int m = 0; m < r.materials.Length; m ++) {
				// Materials on the additive shader keep it, and all others switch to the
				// transparent diffuse shader so their alpha can be faded.
				if(r.materials[m].shader != InteractionController.singleton.additiveNonMobileShader) {
					r.materials[m].shader = InteractionController.singleton.transparentDiffuseShader;
				}
				if(!r.materials[m].HasProperty ("_Color")) {
					missingColor = true;
				}
			}
			
			
			
			// A renderer with any material lacking _Color is not faded, because FadeTo needs that
			// property; with none faded the log is destroyed at once.
			if(!missingColor) {
				fading = true;
				iTween.FadeTo(r.gameObject, iTween.Hash(
					"time", 0.3f,
					"alpha", 0,
					"ignoretimescale", true,
					"oncomplete", "DestroyLog",
					"oncompleteparams", this.gameObject,
					"oncompletetarget", this.gameObject
					));
			}
		}
		if(!fading) {
			DestroyLog();
		}
	}
	
	/// <summary>
	/// Each fading renderer's tween calls this when it completes. Items with a TossableItem are
	/// removed through it, and other objects are destroyed after 0.5 s.
	/// </summary>
	void DestroyLog() {
		if((transform.GetComponent(typeof(TossableItem)) as TossableItem) != null) {
			transform.GetComponent<TossableItem>().RemoveFromSceneAndDestroy();
		}
		else {
			Destroy (this.gameObject, 0.5f);
		}
	}
}
