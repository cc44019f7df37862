/*
 * Plays storyboard 5 as a timed slideshow. A coroutine advances a shared slide index on fixed
 * delays and mirrors it into SB. SlideAnim then shows that index's extra props and starts its
 * tweens, animations and SB-delayed actions. Once the index passes the last renderer, the fade
 * plane is reset and faded, and SB loads whatever follows storyboard 5. Awake hands the renderers
 * and number to SB before Start begins the show.
 */
using UnityEngine;
using System.Collections;


public class Storyboard5 : MonoBehaviour {
	
	public SB sb;
	public Renderer[] storyboardRenderers;
	
	/// <summary>
	/// With these starting values, slide 8 takes the optionB branch.
	/// </summary>
	private bool optionA = false;
	private bool optionB = true;
	
	public GameObject treeHolder;
	public GameObject tree;
	public GameObject beavertrance;
	public GameObject pinecone;
	public ParticleEmitter pineParticle;
	public GameObject paper;
	public GameObject paper2;
	
	
	public GameObject buckWedding;
	public GameObject buckWeddingAxe;
	
	public GameObject jackRageContainer;
	
	public GameObject jillDeath;
	
	public GameObject eyebg;
	public GameObject eyeballs;
	
	/// <summary>
	/// This starts at -1 so the first AdvanceSlide call yields index 0.
	/// </summary>
	private int slideNum = -1;
	private int storyboardNumber = 5;

	void Awake()
	{
		sb.isComplete = false;
		sb.storyboardRenderers = storyboardRenderers;
		sb.storyboardNumber = storyboardNumber;
	}

	void Start () 
	{
		BeginSlideshow();
	}
	
	public void BeginSlideshow()
	{
		sb.fadePlane.enabled = true;
		foreach(Renderer r in storyboardRenderers)
			r.enabled = false;
		storyboardRenderers[0].enabled = true;
		// Each extra prop is hidden here and enabled only by the slide that needs it.
		tree.renderer.enabled = false;
		beavertrance.renderer.enabled = false;
		pinecone.renderer.enabled = false;
		paper.renderer.enabled = false;
		paper2.renderer.enabled = false;
		buckWedding.renderer.enabled = false;
		buckWeddingAxe.renderer.enabled = false;
		jillDeath.renderer.enabled = false;
		eyebg.renderer.enabled = false;
		eyeballs.renderer.enabled = false;
		
		StartCoroutine(AutoAdvanceSlides());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	IEnumerator AutoAdvanceSlides()
	{
		// There are twelve AdvanceSlide calls, giving indexes 0 to 11. Each wait is how long the
		// previous slide stays up. The sound clip starts 0.3 s after slide 0.
		sb.InitialFadeIn(0.5f,Color.black);
		
		AdvanceSlide();
		yield return new WaitForSeconds(0.3f);
		AudioManager.Singleton.Play(Storyboard5Sounds.Singleton.sb5);
		yield return new WaitForSeconds(6.2f);

		AdvanceSlide();
		yield return new WaitForSeconds(3.5f);
		
		AdvanceSlide();
		yield return new WaitForSeconds(1);
		
		AdvanceSlide();
		yield return new WaitForSeconds(3);
		
		AdvanceSlide();
		yield return new WaitForSeconds(5);
		
		AdvanceSlide();
		yield return new WaitForSeconds(6.8f);	
		
		AdvanceSlide();
		yield return new WaitForSeconds(3.5f);	
		
		AdvanceSlide();
		yield return new WaitForSeconds(1.5f);
		
		AdvanceSlide();
		yield return new WaitForSeconds(5f);
		
		AdvanceSlide();
		yield return new WaitForSeconds(2.5f);
		
		AdvanceSlide();
		yield return new WaitForSeconds(5f);
		
		AdvanceSlide();
	}
	
	private void AdvanceSlide()
	{
		slideNum++;
		sb.slideNum = slideNum;
		
		SlideAnim(slideNum);
	}
	
	private void SlideAnim(int slideNum)
	{
		if(slideNum == 0)
		{
			tree.renderer.enabled = true;
			// The tree appears, then after 1 s its holder shrinks to half size over 5 s while the
			// tree fades to transparent over 4.5 s.
			iTween.ScaleTo(treeHolder,iTween.Hash("scale",Vector3.one*0.5f,"time",5f,"delay",1f,"easetype", iTween.EaseType.easeInQuad));
			iTween.ColorTo(tree,iTween.Hash("color",new Color(1,1,1,0),"time",4.5f,"delay",1f));
		}
		
		if(slideNum == 1)
		{
			pinecone.renderer.enabled = true;
			beavertrance.renderer.enabled = true;
			// The slide pulses between its current scale and 1.1 times (16.13, 12.1, 1),
			// ping-ponging every 0.5 s. The pinecone gets a short 20-degree punch, then a
			// 3000-degree punch over 15 s, plus a scale shake.
			iTween.ScaleTo(storyboardRenderers[slideNum].gameObject,iTween.Hash("scale",new Vector3(16.13f,12.1f,1f)*1.1f,"time",0.5f,"looptype", iTween.LoopType.pingPong,"easetype", iTween.EaseType.easeInQuad));
			iTween.PunchRotation(pinecone,iTween.Hash("z",20,"time",2.2f,"delay",0.5f));
			iTween.PunchRotation(pinecone,iTween.Hash("z",3000,"time",15f,"delay",2.2f));
			iTween.ShakeScale(pinecone,iTween.Hash("amount",Vector3.one*0.3f,"time",8f,"delay",2));
		}
		
		if(slideNum == 2)
		{
			// The emitter is switched on here; it is never switched off in this code.
			pineParticle.emit = true;	
		}
		
		if(slideNum == 3)
		{
			// ColorFrom starts the slide at alpha 0 and returns it to its current color over 0.2
			// s.
			iTween.ColorFrom(storyboardRenderers[slideNum].gameObject,iTween.Hash("a",0,"time",0.2f));
		}
		
		if(slideNum == 4)
		{
			paper.renderer.enabled = true;
			paper.animation.Play();
			iTween.RotateBy(paper,iTween.Hash("z",-2,"time",0.37f,"easetype", iTween.EaseType.easeOutQuad));
		}
		
		if(slideNum == 5)
		{
			// Slides 5 and 6 are first set to transparent white, then faded to full alpha: over 2
			// s for slide 5 and 0.4 s for slide 6.
			storyboardRenderers[slideNum].material.color = new Color(1,1,1,0);
			iTween.ColorTo(storyboardRenderers[slideNum].gameObject,iTween.Hash("a",1f,"time",2f));
			storyboardRenderers[slideNum].animation.Play();
		}
		
		if(slideNum == 6)
		{
			storyboardRenderers[slideNum].material.color = new Color(1,1,1,0);
			iTween.ColorTo(storyboardRenderers[slideNum].gameObject,iTween.Hash("a",1f,"time",0.4f));
		}
		
		if(slideNum == 7)
		{
			jillDeath.renderer.enabled = true;
			// A 0.2 s scale punch plays first. SB then starts jillDeath's animation once that
			// punch has finished.
			iTween.PunchScale(jillDeath,iTween.Hash("amount",Vector3.one*0.1f,"time",0.2f));
			sb.PlayAnimationAfterTime(jillDeath.animation,0.2f);
			storyboardRenderers[slideNum].animation.Play();
		}
		
		if(slideNum == 8)
		{
			if(optionA)
			{
				eyebg.renderer.enabled = true;
				eyeballs.renderer.enabled = true;
				buckWedding.renderer.enabled = true;
				sb.ShowRendererAfterTime(buckWeddingAxe.renderer,true,1);
				sb.PlayAnimationAfterTime(buckWeddingAxe.animation,"b",1);
				sb.PlayAnimationAfterTime(eyeballs.animation,1.5f);
				
			}
			else if(optionB)
			{
				// Everything appears at once and the axe animates immediately. SB starts the
				// eyeballs' animation 1 s later.
				eyebg.renderer.enabled = true;
				eyeballs.renderer.enabled = true;
				buckWedding.renderer.enabled = true;
				buckWeddingAxe.renderer.enabled = true;
				buckWeddingAxe.animation.Play ();
				sb.PlayAnimationAfterTime(eyeballs.animation,1);
			}
		}
		if(slideNum == 9)
		{
			// This tweens to (32, 24, 2), twice the base (16, 12, 1), over 2.5 s.
			iTween.ScaleTo(storyboardRenderers[slideNum].gameObject,iTween.Hash("scale",new Vector3(16,12,1)*2,"time",2.5f, "easetype",iTween.EaseType.linear ));
			iTween.ShakeScale(jackRageContainer,iTween.Hash("amount",Vector3.one*0.02f,"time",8f));
		}
		
		if(slideNum == 10)
		{
			iTween.ColorFrom(storyboardRenderers[slideNum].gameObject,iTween.Hash("a",0,"time",1f));
			// Paper2 appears and starts animating at 0.6 s, gets the same -2 z spin as paper on
			// slide 4, and fades out from 4.5 s.
			sb.ShowRendererAfterTime(paper2.renderer,true,0.6f);
			sb.PlayAnimationAfterTime(paper2.animation,0.6f);
			iTween.RotateBy(paper2,iTween.Hash("z",-2,"time",0.37f,"easetype", iTween.EaseType.easeOutQuad,"delay",0.6f));
			iTween.ColorTo(paper2,iTween.Hash("a",0,"time",1f,"delay",4.5f));
		}
		
		if(slideNum < storyboardRenderers.Length)
			storyboardRenderers[slideNum].enabled = true;
		else
		{
			// The fade plane is reset to transparent white before the fade starts.
			sb.fadePlane.material.color = new Color(1,1,1,0);
			StartCoroutine(Utilities.FadeRenderer(sb.fadePlane,2,false));
			StartCoroutine(sb.WaitForFadeAndLoad(0.85f,storyboardNumber));
		}
	}
}
