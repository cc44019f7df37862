/*
 * Shared controller for one storyboard scene. A per-scene script fills in storyboardRenderers,
 * storyboardNumber and slideNum, and calls the camera, fade and delayed-action helpers here while
 * it advances slides. Update turns taps or Escape into a two-step skip: the first press shows a
 * prompt, and a second press while the prompt is visible starts a white fade and
 * WaitForFadeAndLoad. The storyboards also call that coroutine when their last slide passes; it
 * marks the storyboard as watched and loads the scene type GlobalStorage holds. isComplete and
 * allowedToSkip are shared flags that stop skip input once loading begins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SB : MonoBehaviour {
	
	public Camera storyboardCamera;
	public Transform storyHolder;
	public Renderer fadePlane;
	public Renderer fadePlaneWhite;
	
	public tk2dTextMesh tapToSkipText;
	public Renderer tapToSkipTextBG;
	
	public Renderer loadingPlane;
	
	[HideInInspector]
	public Renderer[] storyboardRenderers;
	
	[HideInInspector]
	public int slideNum = 0;
	[HideInInspector]
	public int storyboardNumber = 0;
	
	[HideInInspector]
	public bool isComplete = false;
	/// <summary>
	/// Input is ignored until this one-second countdown reaches zero.
	/// </summary>
	private float startingTimeDelay = 1f;
	
	[HideInInspector]
	public bool tapToSkipTextShown = false;
	/// <summary>
	/// Starts at 1 rather than 0, so the first prompt hides after about 0.5 s. Once Update resets
	/// it to 0, later prompts stay up about 1.5 s.
	/// </summary>
	private float tapToSkipTime = 1f;
	
	[HideInInspector]
	public bool allowedToSkip = true;
	
	// Use this for initialization
	void Awake () {
		TimeManager.SetMenuTime();
		AudioManager.Singleton.DuckMusic(true);
		
	}
	
	void Start(){
		tapToSkipText.text = "TAP AGAIN TO SKIP...";
		tapToSkipText.Commit();
	}
	
	// Update is called once per frame
	void Update () {

		startingTimeDelay -= Time.deltaTime;
		if(startingTimeDelay < 0f)
			startingTimeDelay = 0f;
		
		// Skip input counts only after the start delay, before completion, and while the mirrored
		// slideNum is below the length of the renderer array the storyboard registered.
		if (startingTimeDelay <= 0f && !isComplete && slideNum < storyboardRenderers.Length){
			if(Input.GetMouseButtonDown(0) || Input.GetKeyUp(KeyCode.Escape)){
				if(allowedToSkip){
					if(!tapToSkipTextShown){
						EnableTapToSkipRenderer(true);
						tapToSkipTextShown = true;
					}else{
						EnableTapToSkipRenderer(false);
						tapToSkipTextShown = false;
						StartCoroutine(Utilities.FadeRenderer(fadePlaneWhite, 4.5f, false, 1f));
						StartCoroutine(WaitForFadeAndLoad(0.9f, storyboardNumber));
					}
				}
			}
		}
		if(tapToSkipTextShown){
			tapToSkipTime += Time.deltaTime;
		}
		// Runs every frame so the prompt renderers follow the flag, including when the timeout
		// below clears it.
		EnableTapToSkipRenderer(tapToSkipTextShown);
		if(tapToSkipTime > 1.5f){
			tapToSkipTextShown = false;
			tapToSkipTime = 0f;
		}
	}
	
	public void EnableTapToSkipRenderer(bool enable){
		tapToSkipText.renderer.enabled = enable;
        tapToSkipTextBG.renderer.enabled = enable;
	}
	
	public IEnumerator WaitForFadeAndLoad(float seconds, int storyboardNumber){
		// Cleared first so that taps during the fade cannot start a second fade and load.
		allowedToSkip = false;
		float startTime = Time.time;
		while(true){	
			// Elapsed time is measured with Time.time. With seconds 0.85, the loading plane
			// appears after 0.425 s and the completion steps run after 0.85 s.
			if(Time.time-startTime > seconds/2f){
				loadingPlane.enabled = true;
			}
			if(Time.time - startTime > seconds){
				isComplete = true;
				loadingPlane.enabled = true;
				GlobalStorage.Instance.SetStoryboardAsWatched(storyboardNumber);
				Utilities.LoadCustomSceneType(GlobalStorage.Instance.AfterStoryboardSceneType);
			}
			// The elapsed-time check is repeated once per frame.
			yield return null;
		}
	}
	
	/// <summary>
	/// Meant to be called every frame: it jitters x and y by up to 0.03 and moves the camera along
	/// z at 1.8 units per second.
	/// </summary>
	public void RageShakeCamera(){
		Vector3 camPos = storyboardCamera.transform.localPosition;
		camPos.x += Random.Range(-0.03f, 0.03f);
		camPos.y += Random.Range(-0.03f, 0.03f);
		camPos.z += Time.deltaTime*1.8f;	
		storyboardCamera.transform.localPosition = camPos;
	}
	
	/// <summary>
	/// Per-frame shake for an orthographic camera. With intensity 1.3 and zoomSpeed 2.8, the jitter
	/// is up to 0.039 and orthographicSize shrinks by 0.7 per second, which zooms in.
	/// </summary>
	public void RageShakeCameraOrtho(float intensity, float zoomSpeed){
		Vector3 camPos = storyboardCamera.transform.localPosition;
		camPos.x += Random.Range(-0.03f*intensity, 0.03f*intensity);
		camPos.y += Random.Range(-0.03f*intensity, 0.03f*intensity);
		storyboardCamera.transform.localPosition = camPos;
		storyboardCamera.orthographicSize -= Time.deltaTime*0.25f*zoomSpeed;	
	}
	
	public void InitialFadeIn(float speed, Color color){
		fadePlane.material.color = color;
		// After the colour is copied, its alpha is forced to 1, so the plane starts opaque
		// whatever alpha the passed colour had.
		Color c = fadePlane.material.color;
		c.a = 1f;
		fadePlane.material.color = c;
		fadePlane.enabled = true;
		StartCoroutine(Utilities.FadeRenderer(fadePlane, speed, true, 0f));
	}

/// <summary>
/// The delayed helpers run their coroutines on this component and wait with
/// Utilities.WaitForRealtime, unlike the storyboards' WaitForSeconds timers.
/// </summary>
public void ShowRendererAfterTime(Renderer r, bool show, float time){
		StartCoroutine(ShowRendererAfterTimeCo(r, show, time));
	}
	
	IEnumerator ShowRendererAfterTimeCo(Renderer r, bool show, float time){
		yield return StartCoroutine(Utilities.WaitForRealtime(time));
		r.enabled = show;
	}
	
	public void PlayAnimationAfterTime(Animation a, string clipName, float time){
		StartCoroutine(PlayAnimationAfterTimeCo(a, clipName, time));
	}
	public void PlayAnimationAfterTime(Animation a, float time){
		StartCoroutine(PlayAnimationAfterTimeCo(a, time));
	}
	
	IEnumerator PlayAnimationAfterTimeCo(Animation a, float time){
		yield return StartCoroutine(Utilities.WaitForRealtime(time));
		a.Play();
	}
	
	IEnumerator PlayAnimationAfterTimeCo(Animation a, string clipName, float time){
		yield return StartCoroutine(Utilities.WaitForRealtime(time));
		a.Play(clipName);
	}
	
	public void FadePlaneAfterTime(Renderer r, float time, float fadeSpeed, bool fadeout){
		StartCoroutine(FadePlaneAfterTimeCo(r, time, fadeSpeed, fadeout));
	}
	
	/// <summary>
	/// After the wait, this starts the fade with a final argument of 1 and does not wait for the
	/// fade to finish.
	/// </summary>
	IEnumerator FadePlaneAfterTimeCo(Renderer r, float time, float fadeSpeed, bool fadeout){
		yield return StartCoroutine(Utilities.WaitForRealtime(time));
		StartCoroutine(Utilities.FadeRenderer(r, fadeSpeed, fadeout, 1f));
	}
}
