/*
 * Drives the forest background transition before a level starts. Awake hides the stumps and picks
 * a cheaper or full background by platform. The animation can be played, jumped to its end, or
 * bypassed by IgnoreAnimation, which sets the end colours and position directly.
 */
using UnityEngine;

public class ForestExplosionTransition : MonoBehaviour {
	public MainGameInitManager mainGameInitManager;
	public Renderer stumpSharedRenderer;
	public Renderer clouds;
	public Renderer opaqueBackground;
	
	public ScrollUVs cloudsScrollUVS;
	public BackgroundSkies backgroundSkies;
	public Renderer[] allStumps;
	
	public void Awake() {
		// All stumps share this material, so zero alpha hides every one at once.
		stumpSharedRenderer.sharedMaterial.color = new Color(1f, 1f, 1f, 0f);		
		PlatformSpecificBackground();
	}
	
	public void IgnoreAnimation() {
		renderer.material.color = new Color(0.2509804f, 0.2509804f, 0.2509804f, 0.2509804f);
		transform.localPosition = new Vector3(-0.002211359f, -0.55f, 0f);
		clouds.material.color = new Color(0.2509804f, 0.2509804f, 0.2509804f, 1f);
		stumpSharedRenderer.sharedMaterial.color = Color.white;
		opaqueBackground.material.color = new Color(0.2509804f, 0.2509804f, 0.2509804f, 0.2509804f);
	}
	
	public void BeginAnimation() {
		animation.Play();
	}
	
	public void SkipToAnimationEnd() {
		// Setting the time to the clip length and then sampling poses the object at its last frame
		// without playing.
		animation[animation.clip.name].time = animation[animation.clip.name].length;
		animation[animation.clip.name].enabled = true;
		animation.Sample();
	}
	
	private void PlatformSpecificBackground() {
		if(Utilities.IsiOSSlower) {
			clouds.enabled = false;
			
			foreach(Renderer stump in allStumps) {
				stump.enabled = false;
			}
			
			opaqueBackground.enabled = true;
			renderer.enabled = false;
		} else {
			cloudsScrollUVS.enabled = true;
			backgroundSkies.enabled = true;
		}
	}
	
	public void AnimationComplete() {
		mainGameInitManager.BeginLevel();
	}
}
