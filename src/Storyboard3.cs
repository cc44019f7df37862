/*
 * Plays storyboard 3 on the shared SB, following the same registration, hide-all and timed-advance
 * pattern as the other storyboards. slideNum starts at -1, so slide 0 appears at once, and seven
 * more advances follow alongside the sound clip. SlideAnim builds each slide from iTween tweens
 * and SB's delayed helpers: the beaver and glow fade in, the beaver rises and is hit, and the
 * eyelids open and close around jill and jillkiss. Update adds per-frame effects: the pulsing glow
 * on slide 1, a slow rotation on slide 3, and camera shake with flickering glimmers on slide 6.
 * The advance past the last renderer starts the white fade and load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Storyboard3 : MonoBehaviour {

	public SB sb;
	public Renderer[] storyboardRenderers;
	
	public GameObject beaverRising;
	public GameObject beaverHit;
	public GameObject jackNormal;
	public GameObject jackHit;
	public GameObject hitBurst;
	public GameObject eyelidBottom;
	public GameObject eyelidTop;
	public GameObject jill;
	public GameObject jillkiss;
	public GameObject beaverGlow;
	public GameObject beaverGlowContainer;
	public GameObject beaver;
	
	public GameObject eyeGlimmer1;
	public GameObject eyeGlimmer2;
	
	/// <summary>
	/// Rest heights of the eyelids. Slide 3 tweens the eyelids back to these heights after each
	/// opening.
	/// </summary>
	private float eyelidTopY;
	private float eyelidBottomY;
		
	private int storyboardNumber = 3;
	private int slideNum = -1;
	
	// Use this for initialization
	void Awake () {
		sb.isComplete = false;
		sb.storyboardRenderers = storyboardRenderers;
		sb.storyboardNumber = storyboardNumber;
	}

	void Start () {
		BeginSlideshow();
		
		// Recorded after BeginSlideshow, well before slide 3 (15 s in) tweens the eyelids away
		// from these heights.
		eyelidTopY = eyelidTop.transform.position.y;
		eyelidBottomY = eyelidBottom.transform.position.y;
	}
	
	public void BeginSlideshow(){
		sb.fadePlane.enabled = true;
		foreach(Renderer r in storyboardRenderers){
			r.enabled = false;
		}
		storyboardRenderers[0].enabled = true;
		jackHit.renderer.enabled = false;
		hitBurst.renderer.enabled = false;
		jackNormal.renderer.enabled = false;
		beaverRising.renderer.enabled = false;
		beaverHit.renderer.enabled = false;
		eyelidBottom.renderer.enabled = false;
		eyelidTop.renderer.enabled = false;
		jill.renderer.enabled = false;
		jillkiss.renderer.enabled = false;
		beaverGlow.renderer.enabled = false;
		beaver.renderer.enabled = false;

		eyeGlimmer1.renderer.enabled = false;
		eyeGlimmer2.renderer.enabled = false;
		
		StartCoroutine(AutoAdvanceSlides());
	}
	
	// Update is called once per frame
	void Update () {
	
		// The glow pulses once its 0.5 s fade-in (a ColorTo tween on it) is over.
		if(slideNum == 1 && beaverGlow.GetComponent<iTween>() == null){
			Color col = beaverGlow.renderer.material.GetColor("_Color");
			// Alpha ranges from 0.5 to 1.5. It rises from 0.5 over 1/3 s and falls back over the
			// next 1/3 s.
			col.a = Mathf.PingPong(Time.time*3f, 1f)+0.5f;
			beaverGlow.renderer.material.SetColor("_Color", col);
		}
		if(slideNum == 3){
			// The slide turns slowly, at 1 degree per second.
			storyboardRenderers[slideNum].transform.Rotate(new Vector3(0,0,-1)*Time.deltaTime);
		}
		if(slideNum == 6){
			// Jitter of up to 0.03, and orthographicSize shrinks by 0.6 per second.
			sb.RageShakeCameraOrtho(1f, 2.4f);
			
			Color col1 = eyeGlimmer1.renderer.material.color;
			// PingPong plus a fresh random 0 to 0.5 each frame makes the two glimmers flicker
			// independently of each other.
			col1.a = Mathf.PingPong(Time.time*3f, 1f)+Random.Range(0f,0.5f);
			eyeGlimmer1.renderer.material.color = col1;
			Color col2 = eyeGlimmer2.renderer.material.color;
			col2.a = Mathf.PingPong(Time.time*3f, 1f)+Random.Range(0f,0.5f);
			eyeGlimmer2.renderer.material.color = col2;
			
		}	
	}
	
	/// <summary>
	/// The slides arrive at 0, 7, 10, 15, 22.5, 25.5, 30.75 and 33.75 s. The final advance goes
	/// past the array and triggers the ending.
	/// </summary>
	IEnumerator AutoAdvanceSlides(){
		sb.InitialFadeIn(0.5f, Color.black);
		AdvanceSlide();
		yield return new WaitForSeconds(0.2f);
		AudioManager.Singleton.Play(Storyboard3Sounds.Singleton.sb3);
		yield return new WaitForSeconds(6.8f);
        AdvanceSlide();
		yield return new WaitForSeconds(3f);
        AdvanceSlide();
		yield return new WaitForSeconds(5f);
        AdvanceSlide();
		yield return new WaitForSeconds(7.5f);
        AdvanceSlide();
		yield return new WaitForSeconds(3f);
        AdvanceSlide();
		yield return new WaitForSeconds(5.25f);
        AdvanceSlide();
		yield return new WaitForSeconds(3f);
        AdvanceSlide();
	}
	
	void AdvanceSlide(){
		slideNum++;
		sb.slideNum = slideNum;
		SlideAnim(slideNum);
	}
	
	void SlideAnim(int slideNum){
		if(slideNum == 0){
			// Over 7 s, slide 0 zooms linearly to (25.6, 19.2, 1.6) and drifts to (0.5, 2.5),
			// finishing as slide 1 arrives.
			iTween.ScaleTo(storyboardRenderers[slideNum].gameObject, iTween.Hash("scale",new Vector3(16f,12f,1)*1.6f, "time", 7f, "easetype", iTween.EaseType.linear));
			iTween.MoveTo(storyboardRenderers[slideNum].gameObject, iTween.Hash("position", new Vector3(0.5f, 2.5f, storyboardRenderers[slideNum].transform.position.z), "time", 7f,  "easetype", iTween.EaseType.linear));

		}else if(slideNum == 1){
			beaver.renderer.enabled = true;
			beaverGlow.renderer.enabled = true;
			// beaver, the glow and slide 1 start fully transparent and fade to opaque in 0.5 s.
			// Meanwhile the container pulses to 1.03 times its scale and back every 0.5 s.
			Color clear = new Color(1,1,1,0);
			beaver.renderer.material.color = clear;
			beaverGlow.renderer.material.color = clear;
			storyboardRenderers[slideNum].renderer.material.color = clear;
			
			iTween.ColorTo(beaver, new Color(1,1,1,1), 0.5f);
			iTween.ColorTo(beaverGlow, new Color(1,1,1,1), 0.5f);
			iTween.ColorTo(storyboardRenderers[slideNum].gameObject, new Color(1,1,1,1), 0.5f);
			iTween.ScaleTo(beaverGlowContainer, iTween.Hash("looptype", iTween.LoopType.pingPong, "scale", Vector3.one*1.03f, "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
		}else if(slideNum == 2){
			jackNormal.renderer.enabled = true;
			beaverRising.renderer.enabled = true;
			// beaverRising moves up from y -15 over 2.5 s. At 3.2 s the rising frame is swapped
			// for the hit frames and the burst, and at 3.4 s fadePlane starts a fade with speed 5.
			iTween.MoveFrom(beaverRising, iTween.Hash("y", -15f, "time", 2.5f, "easetype", iTween.EaseType.linear));
			sb.ShowRendererAfterTime(beaverHit.renderer, true, 3.2f);
			sb.ShowRendererAfterTime(beaverRising.renderer, false, 3.2f);
			sb.ShowRendererAfterTime(jackHit.renderer, true, 3.2f);
			sb.ShowRendererAfterTime(hitBurst.renderer, true, 3.2f);
			sb.FadePlaneAfterTime(sb.fadePlane, 3.4f, 5f, false);
		}else if(slideNum == 3){
			// Hides the plane faded on slide 2 before the eyelid sequence begins.
			sb.fadePlane.enabled = false;
			eyelidTop.renderer.enabled = true;
			eyelidBottom.renderer.enabled = true;
			// Eyelid timeline: they open to ±4.7 by 1.5 s, and jill appears at 0.5 s, rising from
			// y -8 over 2 s. From 2.5 s the eyelids return to rest. jillkiss appears at 3.9 s and
			// zooms to (19.2, 14.4) over 2.2 s. From 4 s the eyelids open to ±5.4, and from 5.5 s
			// they return to rest, reaching it by 7 s, 0.5 s before slide 4.
			iTween.MoveTo(eyelidTop, iTween.Hash("y", 4.7f, "time", 1.5f));
			iTween.MoveTo(eyelidBottom, iTween.Hash("y", -4.7f, "time", 1.5f));
			sb.ShowRendererAfterTime(jill.renderer, true, 0.5f);
			iTween.MoveFrom(jill.gameObject, iTween.Hash("y", -8f, "time", 2f, "delay", 0.5f));
			iTween.MoveTo(eyelidTop, iTween.Hash("y", eyelidTopY, "time", 1.5f, "delay", 2.5f));
			iTween.MoveTo(eyelidBottom, iTween.Hash("y", eyelidBottomY, "time", 1.5f, "delay", 2.5f));
			sb.ShowRendererAfterTime(jillkiss.renderer, true, 3.9f);
			iTween.MoveTo(eyelidTop, iTween.Hash("y", 5.4f, "time", 1.5f, "delay", 4f));
			iTween.MoveTo(eyelidBottom, iTween.Hash("y", -5.4f, "time", 1.5f, "delay", 4f));
			iTween.ScaleTo(jillkiss, iTween.Hash("scale",new Vector3(16f,12f,1)*1.2f, "time", 2.2f, "easetype", iTween.EaseType.linear, "delay", 3.9f));
			iTween.MoveTo(eyelidTop, iTween.Hash("y", eyelidTopY, "time", 1.5f, "delay", 5.5f));
			iTween.MoveTo(eyelidBottom, iTween.Hash("y", eyelidBottomY, "time", 1.5f, "delay", 5.5f));
		}else if(slideNum == 4){
			// The eyelids open to ±10 in 1.2 s. Slide 4 bumps to 1.1 times its scale at 0.4 s and
			// returns at 0.6 s to the scale captured here.
			iTween.MoveTo(eyelidTop, iTween.Hash("y", 10f, "time", 1.2f));
			iTween.MoveTo(eyelidBottom, iTween.Hash("y", -10f, "time", 1.2f));
			iTween.ScaleTo(storyboardRenderers[slideNum].gameObject, iTween.Hash("scale", storyboardRenderers[slideNum].transform.localScale*1.1f, "time", 0.2f, "delay", 0.4f));
			iTween.ScaleTo(storyboardRenderers[slideNum].gameObject, iTween.Hash("scale", storyboardRenderers[slideNum].transform.localScale, "time", 0.2f, "delay", 0.6f));
		}else if(slideNum == 5){
			// Slide 5 starts transparent and fades in over 1.7 s. Over 5.5 s it also zooms to
			// (20.8, 15.6) and sinks to y -1.5, a little longer than the 5.25 s until slide 6.
			storyboardRenderers[slideNum].renderer.material.color = new Color(1,1,1,0);
			iTween.ColorTo(storyboardRenderers[slideNum].gameObject, iTween.Hash("color", new Color(1,1,1,1), "time", 1.7f));
			iTween.ScaleTo(storyboardRenderers[slideNum].gameObject, iTween.Hash("scale",new Vector3(16f,12f,1)*1.3f, "time", 5.5f, "easetype", iTween.EaseType.linear));
			iTween.MoveTo(storyboardRenderers[slideNum].gameObject, iTween.Hash("y", -1.5, "time", 5.5f,  "easetype", iTween.EaseType.linear));
		}else if(slideNum == 6){
			eyeGlimmer1.renderer.enabled = true;
			eyeGlimmer2.renderer.enabled = true;
		}
		// An index past the array marks the end, so the white fade and scene load start here.
		if(slideNum < storyboardRenderers.Length){
			storyboardRenderers[slideNum].enabled = true;
		}else{
			StartCoroutine(Utilities.FadeRenderer(sb.fadePlaneWhite, 2f, false, 1f));
			StartCoroutine(sb.WaitForFadeAndLoad(0.85f, storyboardNumber));
		}
	}
}
