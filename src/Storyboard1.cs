/*
 * Plays storyboard 1 as a timed slideshow on the shared SB. Awake registers the renderers and
 * number with SB, so SB's skip check and load use them. Start hides all but the first slide and
 * starts AutoAdvanceSlides, which starts the sound clip and calls AdvanceSlide twelve times at
 * fixed delays. Each step mirrors slideNum into SB and lets SlideAnim reveal slides, tween
 * grannyHolder and the tree, and pan storyHolder. On slide 12 it fades to white and loads the next
 * scene. Update shakes the camera on slides 11 and 12.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Storyboard1 : MonoBehaviour {

	public SB sb;
	public Renderer[] storyboardRenderers;
	
	private int slideNum = 0;
	private int storyboardNumber = 1;
	
	public Transform grannyHolder;
	public Renderer grannyPlane;
	
	public Transform tree;
	
	// Use this for initialization
	void Awake () {
		// Done in Awake so that SB has the renderer array before its first Update reads its
		// Length.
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
		tree.renderer.enabled = false;
		StartCoroutine(AutoAdvanceSlides());
	}

	// Update is called once per frame
	void Update () {
		// Per-frame orthographic shake: jitter of up to 0.039 and a zoom of 0.7 size units per
		// second.
		if(slideNum == 11 || slideNum == 12)
		sb.RageShakeCameraOrtho(1.3f, 2.8f);
	}
	
	/// <summary>
	/// Summing the delays, slide 1 arrives 2.1 s after start and slide 12 about 18.75 s after
	/// start. The clip starts 0.2 s in, so changing any delay shifts every later slide against the
	/// audio.
	/// </summary>
	IEnumerator AutoAdvanceSlides(){
		
		sb.InitialFadeIn(1f, Color.white);
		yield return new WaitForSeconds(0.2f);
	
		AudioManager.Singleton.Play(Storyboard1Sounds.Singleton.sb1);
		yield return new WaitForSeconds(1.9f);
        AdvanceSlide();
		yield return new WaitForSeconds(0.1f);
        AdvanceSlide();
		yield return new WaitForSeconds(1.1f);
        AdvanceSlide();
		yield return new WaitForSeconds(2.5f);
        AdvanceSlide();
		yield return new WaitForSeconds(3f);
        AdvanceSlide();
		yield return new WaitForSeconds(0.15f);
        AdvanceSlide();
		yield return new WaitForSeconds(1.1f);
        AdvanceSlide();

		yield return new WaitForSeconds(1.8f);
        AdvanceSlide();

		yield return new WaitForSeconds(1.2f);
        AdvanceSlide();
		
		yield return new WaitForSeconds(1.2f);
        AdvanceSlide();
		
		yield return new WaitForSeconds(2.7f);
        AdvanceSlide();
		
		yield return new WaitForSeconds(1.8f);
        AdvanceSlide();
	}
	
	void AdvanceSlide(){
		slideNum++;
		sb.slideNum = slideNum;
		SlideAnim(slideNum);
	}
	
	void SlideAnim(int slideNum){
		// slideNum runs from 1 to 12 here, because the field starts at 0 and AdvanceSlide
		// increments it before calling.
		if(slideNum == 4){
			storyboardRenderers[slideNum].enabled = true;
			iTween.RotateTo(grannyHolder.gameObject, iTween.Hash("rotation", new Vector3(0,0, 3), "time", 1.1f, "looptype", iTween.LoopType.pingPong));
		}else if(slideNum == 12){
			// Alpha is zeroed before the plane is enabled, so the white plane fades in from clear
			// rather than appearing opaque for a frame.
			Color col = sb.fadePlaneWhite.material.color;
			col.a = 0f;
			sb.fadePlaneWhite.material.color = col;
			sb.fadePlaneWhite.enabled = true;
			StartCoroutine(Utilities.FadeRenderer(sb.fadePlaneWhite, 2f, false, 1f));
			StartCoroutine(sb.WaitForFadeAndLoad(0.85f, storyboardNumber));
		}else if(slideNum == 9){
		}else if(slideNum == 10){
			storyboardRenderers[slideNum].enabled = true;
			tree.renderer.enabled = true;
			tree.animation.Play();
		}else if(slideNum == 11){
			storyboardRenderers[slideNum].enabled = true;
		}else if(slideNum == 3){
			storyboardRenderers[slideNum].enabled = true;
			iTween.RotateTo(grannyHolder.gameObject, iTween.Hash("rotation", new Vector3(0,0, 3), "time", 1.1f, "looptype", iTween.LoopType.pingPong));
			// Slide 4 starts transparent. After a 2.5 s delay, it and grannyPlane fade in over 1.5
			// s while slide 3 fades out, a cross-dissolve that is under way when slide 4 is
			// reached.
			storyboardRenderers[slideNum+1].material.color = new Color(1,1,1,0);
			grannyPlane.renderer.enabled = true;
			iTween.ColorTo(storyboardRenderers[slideNum+1].gameObject, iTween.Hash("a", 1, "time", 1.5f, "delay", 2.5f));
			iTween.ColorTo(grannyPlane.gameObject, iTween.Hash("a", 1, "time", 1.5f, "delay", 2.5f));
			iTween.ColorTo(storyboardRenderers[slideNum].gameObject, iTween.Hash("a", 0, "time", 1.5f, "delay", 2.5f));
		}else if(slideNum == 5){
			storyboardRenderers[slideNum].enabled = true;
			grannyPlane.enabled = false;
		}else{
			storyboardRenderers[slideNum].enabled = true;
		}
		// Slides 1 to 9 pan storyHolder. y is -14 from slide 3 on, and x is -16.5 on slides 7 and
		// 9. So slide 7 moves to (-16.5, -14), and slides 1 and 2 move to the origin.
		if(slideNum < 10){
			float y = 0;
			float x = 0;
			if(slideNum > 2){
				y = -14f;
			}
			if(slideNum > 3)
			{
				y = -14f;
			}
			if(slideNum > 3){
				x = 0f;
			}
			if(slideNum == 7|| slideNum == 9){
				x = -16.5f;
			}
			// Slide 4 snaps straight to its position instead of tweening over 0.3 s.
			if(slideNum != 4){
				iTween.MoveTo(sb.storyHolder.gameObject, iTween.Hash("time", 0.3f, "x", x, "y", y));
			}else{
				sb.storyHolder.gameObject.transform.position = new Vector3(x, y, 0);
			}
		}
	}
}
