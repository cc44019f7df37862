/*
 * Plays storyboard 4 as a timed slideshow. A coroutine advances a slide index on fixed delays and
 * shares it with the SB object. A per-index switch then runs that slide's tweens and enables its
 * renderer. Once the index passes the last renderer, the screen fades and SB loads whatever
 * follows storyboard 4. Awake hands the renderers and number to SB before Start begins the show.
 */
using UnityEngine;
using System.Collections;

public class Storyboard4 : MonoBehaviour {
	public SB sb;
	public Renderer[] storyboardRenderers;
	
	public GameObject jack;
	
	public GameObject fightSceneContainer;
	/// <summary>
	/// This starts at -1 so the first AdvanceSlide call yields index 0.
	/// </summary>
	private int slideNum = -1;
	private int storyboardNumber = 4;
		
	void Awake()
	{
		// This runs in Awake, before any Start, so SB holds this storyboard's renderers and number
		// before the slideshow begins.
		sb.isComplete = false;
		sb.storyboardRenderers = storyboardRenderers;
		sb.storyboardNumber = storyboardNumber;
	}
	
	// Use this for initialization
	void Start () 
	{
		BeginSlideshow();
	}
	
	public void BeginSlideshow()
	{
		// Only the first slide is left visible here. Jack stays hidden until slide 0 is processed.
		sb.fadePlane.enabled = true;
		foreach(Renderer r in storyboardRenderers)
			r.enabled = false;
		storyboardRenderers[0].enabled = true;
		jack.renderer.enabled = false;
		StartCoroutine(AutoAdvanceSlides());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	
	IEnumerator AutoAdvanceSlides()
	{
		// There are nine AdvanceSlide calls, giving indexes 0 to 8. The fade-out and load happen
		// on the call whose index reaches storyboardRenderers.Length. Each wait is how long the
		// previous slide stays up.
		sb.InitialFadeIn(0.5f,Color.black);
		
		AdvanceSlide();
		// This yields before the clip starts, so the sound begins after slide 0 has been set up.
		yield return new WaitForSeconds(0f);
		AudioManager.Singleton.Play(Storyboard4Sounds.Singleton.sb4);
		yield return new WaitForSeconds(3.7f);
		
		AdvanceSlide();
		yield return new WaitForSeconds(4.5f);

		AdvanceSlide();
		yield return new WaitForSeconds(3.3f);
		
		AdvanceSlide();
		yield return new WaitForSeconds(1.85f);
		
		AdvanceSlide();
		yield return new WaitForSeconds(3f);	
		
		AdvanceSlide();
		yield return new WaitForSeconds(6.5f);	
		
		AdvanceSlide();
		yield return new WaitForSeconds(2.5f);		
		
		AdvanceSlide();
		yield return new WaitForSeconds(2.5f);		
		
		AdvanceSlide();
	}
	
	private void AdvanceSlide()
	{
		// The index is copied into sb.slideNum so SB always sees the slide currently on screen.
		slideNum++;
		sb.slideNum = slideNum;
		
		SlideAnim(slideNum);
	}
	
	private void SlideAnim(int slideNum)
	{
		if(slideNum == 0)
		{
			jack.renderer.enabled = true;
		}
		
		if(slideNum == 1)
		{
			// Slide 1 starts fully transparent and fades in over 0.4 s. Over 5 s it also zooms to
			// 1.3 times its scale and pans to x = -1, keeping its own z.
			storyboardRenderers[slideNum].material.color = new Color(1,1,1,0);
			iTween.ColorTo(storyboardRenderers[slideNum].gameObject,iTween.Hash("color",new Color(1,1,1,1),"time",0.4f));
			iTween.ScaleTo(storyboardRenderers[slideNum].gameObject,iTween.Hash("scale",storyboardRenderers[slideNum].transform.localScale*1.3f,"time",5f,"easetype", iTween.EaseType.linear));
			iTween.MoveTo(storyboardRenderers[slideNum].gameObject,iTween.Hash("position",new Vector3(-1f,0,storyboardRenderers[slideNum].transform.position.z),"time",5f,"easetype", iTween.EaseType.linear));
		}
		
		if(slideNum == 2)
		{
			storyboardRenderers[slideNum].transform.localScale *= 1.25f;
			iTween.MoveTo(storyboardRenderers[slideNum].gameObject,iTween.Hash("position",new Vector3(1.9f,0,storyboardRenderers[slideNum].transform.position.z),"time",2f,"easetype", iTween.EaseType.linear));
		}
		
		if(slideNum == 3)
		{
			// Slide 3 copies slide 2's scale and local position, which includes slide 2's 1.25x
			// enlargement. It is offset by -0.1 in local z so it lines up with slide 2.
			storyboardRenderers[slideNum].transform.localScale = storyboardRenderers[slideNum-1].transform.localScale ;
			Vector3 v = storyboardRenderers[slideNum-1].transform.localPosition ;
			v.z -= 0.1f;
			storyboardRenderers[slideNum].transform.localPosition = v;
			
		}
		
		if(slideNum == 4)
		{
			iTween.MoveTo(storyboardRenderers[slideNum].gameObject,iTween.Hash("position",new Vector3(-0.5f,-1f,storyboardRenderers[slideNum].transform.position.z),"time",4f,"easetype", iTween.EaseType.linear));
			// The shake is applied to the parent for 20 s, so sibling slides move with it.
			iTween.ShakePosition(storyboardRenderers[slideNum].transform.parent.gameObject,iTween.Hash("amount",Vector3.one*0.04f,"time",20f));
		}
		
		if(slideNum == 5)
		{
			storyboardRenderers[slideNum].animation.Play ();
			
			// Two shakes overlap: a light one (z 1) for 3 s right away, then a stronger one (z 4)
			// for 10 s starting after 1 s.
			iTween.ShakeRotation(fightSceneContainer.gameObject,iTween.Hash("z",1,"time",3));
			iTween.ShakeRotation(fightSceneContainer.gameObject,iTween.Hash("z",4,"time",10f,"delay",1f));
		}
		
		if(slideNum == 6)
		{
			// After a 0.5 s delay, the slide punches in to 1.3x over 0.2 s and shakes for 4 s.
			// Slide 7 does the same with 1.4x and a larger shake.
			iTween.ScaleTo(storyboardRenderers[slideNum].gameObject,iTween.Hash("scale",storyboardRenderers[slideNum].transform.localScale*1.3f,"time",0.2f,"easetype", iTween.EaseType.easeInQuad,"delay",0.5f));
			iTween.ShakePosition(storyboardRenderers[slideNum].gameObject,iTween.Hash("amount",Vector3.one*0.05f,"time",4f,"delay",0.5f));
		}
		if(slideNum == 7)
		{
			iTween.ScaleTo(storyboardRenderers[slideNum].gameObject,iTween.Hash("scale",storyboardRenderers[slideNum].transform.localScale*1.4f,"time",0.2f,"easetype", iTween.EaseType.easeInQuad,"delay",0.5f));
			iTween.ShakePosition(storyboardRenderers[slideNum].gameObject,iTween.Hash("amount",Vector3.one*0.08f,"time",4f,"delay",0.5f));
		}
		
		// An index past the renderer array enables nothing. Instead it fades the fade plane over 2
		// and asks SB to load after storyboard 4 with a 0.85 delay.
		if(slideNum < storyboardRenderers.Length)
			storyboardRenderers[slideNum].enabled = true;
		else
		{
			StartCoroutine(Utilities.FadeRenderer(sb.fadePlane,2,false));
			StartCoroutine(sb.WaitForFadeAndLoad(0.85f,storyboardNumber));
		}
	}
}
