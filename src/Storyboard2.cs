/*
 * Plays storyboard 2 on the shared SB. Awake registers the renderers and number, and Start hides
 * the slide and prop renderers and starts AutoAdvanceSlides. Because slideNum starts at -1, the
 * first AdvanceSlide gives slide 0 at once, and seven timed calls follow alongside the sound clip.
 * SlideAnim sets up tweens for each slide and enables that slide's renderer, while Update drives
 * per-frame motion for slides 3, 4 and 6. Once slideNum reaches the renderer count, SlideAnim
 * fades to white and loads the next scene through SB.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Storyboard2 : MonoBehaviour {

	public SB sb;
	public Renderer[] storyboardRenderers;
	
	private int storyboardNumber = 2;
	private int slideNum = -1;
	
	public Transform pineconesb4;
	public Transform pinecone;
	public Transform hands;
	public Transform pineconeCaught;
	
	public GameObject area4Holder;
	
	// Use this for initialization
	void Awake () {
		sb.isComplete = false;
		sb.storyboardRenderers = storyboardRenderers;
		sb.storyboardNumber = storyboardNumber;
	}

	void Start () {
		BeginSlideshow();
	}
	
	public void BeginSlideshow(){
		sb.fadePlane.enabled = true;
		foreach(Renderer r in storyboardRenderers){
			r.enabled = false;
		}
		storyboardRenderers[0].enabled = true;
		pinecone.renderer.enabled = false;
		hands.renderer.enabled = false;
		pineconeCaught.renderer.enabled = false;
		pineconesb4.renderer.enabled = false;
		StartCoroutine(AutoAdvanceSlides());
	}
	
	/// <summary>
	/// As running sums of the waits, the slides arrive at 0, 3.0, 5.2, 6.5, 8.3, 11.8, 14.3 and
	/// 17.5 s.
	/// </summary>
	IEnumerator AutoAdvanceSlides(){
		
		sb.InitialFadeIn(0.5f, Color.white);
		
		AdvanceSlide();
		yield return new WaitForSeconds(0.2f);
		AudioManager.Singleton.Play(Storyboard2Sounds.Singleton.sb2);
		yield return new WaitForSeconds(2.8f);
        AdvanceSlide();
		yield return new WaitForSeconds(2.2f);
        AdvanceSlide();
		yield return new WaitForSeconds(1.3f);
        AdvanceSlide();
		yield return new WaitForSeconds(1.8f);
        AdvanceSlide();
		yield return new WaitForSeconds(3.5f);
        AdvanceSlide();
		yield return new WaitForSeconds(2.5f);
        AdvanceSlide();
		yield return new WaitForSeconds(3.2f);
        AdvanceSlide();
	}
	
	void AdvanceSlide(){
		slideNum++;
		sb.slideNum = slideNum;
		SlideAnim(slideNum);
	}
	
	void Update(){
		
		if(slideNum == 3){
			// While slide 3 is current, this pinecone turns 90 degrees per second about z and
			// sinks 0.1 units per second.
			pineconesb4.Rotate(new Vector3(0f, 0f, -90f)*Time.deltaTime);	
			Vector3 pos = pineconesb4.transform.position;
			pos.y -= 0.1f*Time.deltaTime;
			pineconesb4.transform.position = pos;
		}
		if(slideNum == 4){
			// On slide 4, the pinecone turns 20 degrees per second and falls 0.3 units per second,
			// and the slide image itself turns 4 degrees per second.
			pinecone.Rotate(new Vector3(0f, 0f, -20f)*Time.deltaTime);
			storyboardRenderers[slideNum].transform.Rotate(new Vector3(0f, 0f, -4f)*Time.deltaTime);
			Vector3 pos = pinecone.transform.position;
			pos.y -= 0.3f*Time.deltaTime;
			pinecone.transform.position = pos;
		}
		if(slideNum == 6){
			// Gentler shake: jitter of up to 0.015, and orthographicSize shrinks by 0.3 per
			// second.
			sb.RageShakeCameraOrtho(0.5f, 1.2f);
		}
	}
	
	void SlideAnim(int slideNum){
		if(slideNum == 0){
			// ScaleFrom and MoveFrom start slide 0 at 1.3 times its scale and offset to (1, 1). It
			// eases linearly back over 3.02 s, which roughly matches the 3.0 s until slide 1.
			iTween.ScaleFrom(storyboardRenderers[slideNum].gameObject, iTween.Hash("scale", storyboardRenderers[slideNum].transform.localScale*1.3f, "time", 3.02f, "easetype", iTween.EaseType.linear));
			iTween.MoveFrom(storyboardRenderers[slideNum].gameObject, iTween.Hash("position", new Vector3(1,1, storyboardRenderers[0].transform.localPosition.z), "time", 3.02f,  "easetype", iTween.EaseType.linear));

		}
		if(slideNum == 1){
			// A quick bump: after 1.5 s the slide grows to 1.07 times over 0.07 s, and at 1.58 s
			// it returns to the scale captured at this call.
			iTween.ScaleTo(storyboardRenderers[slideNum].gameObject, iTween.Hash("scale", storyboardRenderers[slideNum].transform.localScale*1.07f, "time", 0.07f, "delay", 1.5f));
			iTween.ScaleTo(storyboardRenderers[slideNum].gameObject, iTween.Hash("scale", storyboardRenderers[slideNum].transform.localScale, "time", 0.07f, "delay", 1.58f));
		}
		if(slideNum == 3){
			pineconesb4.renderer.enabled = true;
			// After 0.25 s, slide 2 slides out to x -16.5 while area4Holder slides in from x 16.5.
			// area4Holder then scales by 1.02 over 2 s.
			iTween.MoveTo(storyboardRenderers[slideNum-1].gameObject, iTween.Hash("position", new Vector3(-16.5f,0, storyboardRenderers[slideNum-1].transform.localPosition.z), "time", 0.45f , "easetype", iTween.EaseType.easeOutQuart, "delay", 0.25f));
			iTween.MoveFrom(area4Holder, iTween.Hash("position", new Vector3(16.5f, 0, storyboardRenderers[slideNum].transform.localPosition.z), "time", 0.45f,  "easetype", iTween.EaseType.easeInQuart));
			iTween.ScaleBy(area4Holder, iTween.Hash("amount", Vector3.one*1.02f, "time", 2f, "easetype", iTween.EaseType.linear));
		}
		if(slideNum == 4){
			pinecone.renderer.enabled = true;
		}
		if(slideNum == 5){
			pineconeCaught.renderer.enabled = true;
			hands.renderer.enabled = true;
			// hands move in from (-16, -10) over 0.95 s, and the caught pinecone drops to y 0
			// starting at 0.67 s.
			iTween.MoveFrom(hands.gameObject, iTween.Hash("position", new Vector3(-16, -10, hands.transform.position.z), "time", 0.95f,  "easetype", iTween.EaseType.easeInQuart));
			iTween.MoveTo(pineconeCaught.gameObject, iTween.Hash("y", 0, "time", 0.45f, "delay", 0.67f,  "easetype", iTween.EaseType.easeInQuart));
		}
		// An index past the array means the slides are used up, so the white fade and scene load
		// start instead.
		if(slideNum < storyboardRenderers.Length){
			storyboardRenderers[slideNum].enabled = true;
		}else{
			StartCoroutine(Utilities.FadeRenderer(sb.fadePlaneWhite, 2f, false, 1f));
			StartCoroutine(sb.WaitForFadeAndLoad(0.85f, storyboardNumber));
		}
	}
}
