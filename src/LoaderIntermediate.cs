using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A loader that is always instantly loaded into before the next sequence.
/// This is used so we can unload large graphics stuff at the proper times before loading large levels, so that we have the max
/// amount of memory possible leftover for loading these levels.
/// </summary>
public class LoaderIntermediate : MonoBehaviour {

	/// <summary>
	/// The storyboard values are matched by name as Storyboard plus a number in
	/// StoryboardNumToStoryboardLoadSceneType, so renaming them breaks it.
	/// </summary>
	public enum LoadSceneTypes { Game, AnimaticAndGame, HomeBase, TitleScreen, Storyboard1, Storyboard2, Storyboard3, Storyboard4, Storyboard5 }
	
	/// <summary>
	/// Must be set by the caller before loading this scene; the minimum wait is measured from it.
	/// </summary>
	public static float realStartLoadTime;

	IEnumerator Start () {	

		LoadSceneTypes loadSceneType = GlobalStorage.Instance.LoadSceneType; 

		// Loaded between scenes so unused assets are freed first; waiting a frame lets the unload
		// begin before collection.
		Resources.UnloadUnusedAssets();
		yield return null;
		GC.Collect();

		if (loadSceneType == LoadSceneTypes.Game) {
			float minWaitTime = GlobalStorage.Instance.LoadSceneMinDelay;
			// The delay is used once and then reset, so a later load does not wait again.
			GlobalStorage.Instance.LoadSceneMinDelay = 0;
			
			//we want to make sure we wait a certain minimum amount of time, so make that sure it's gone by wasting the remaining time
			if (minWaitTime > 0) {
				
				float timeSinceLoadStart = Time.realtimeSinceStartup - realStartLoadTime;
				if (timeSinceLoadStart < minWaitTime) {
					// Shortens only the remaining time, for example a 2-second minimum with 1.4
					// seconds already gone waits 0.6 seconds, converted so the time scale has no
					// effect.
					yield return new WaitForSeconds(TimeManager.CovertTimeToTimeIgnoringTimeScale(minWaitTime - timeSinceLoadStart));
				}
			}

			Application.LoadLevel("GameScene");
		} else if (loadSceneType == LoadSceneTypes.AnimaticAndGame) {
			GameLoadingScreen gameScreen = FindObjectOfType(typeof(GameLoadingScreen)) as GameLoadingScreen;
			// Detached so they survive while the additive loads fill the scene, and are removed by
			// hand at the end.
			gameScreen.transform.parent = null;
			Camera loadCamera = Camera.main;
			loadCamera.transform.parent = null;
			
			GameObject homebaseGO = GameObject.Find("HomebaseContainer");
			if (homebaseGO != null) {
				Destroy(homebaseGO);
			}
			
			yield return null;
			Application.LoadLevelAdditive("IntroAnimation");
			yield return null;
			// Each additive load is followed by a frame wait so the scene's objects exist before
			// the next step.
			Application.LoadLevelAdditive("GameScene");
			yield return null;

			float minWaitTime = GlobalStorage.Instance.LoadSceneMinDelay;
			GlobalStorage.Instance.LoadSceneMinDelay = 0;
			
			//we want to make sure we wait a certain minimum amount of time, so make that sure it's gone by wasting the remaining time
			if (minWaitTime > 0) {
				
				float timeSinceLoadStart = Time.realtimeSinceStartup - realStartLoadTime;
				if (timeSinceLoadStart < minWaitTime) {
					yield return new WaitForSeconds(TimeManager.CovertTimeToTimeIgnoringTimeScale(minWaitTime - timeSinceLoadStart));
				}
			}
			
			AnimaticManager animaticManager = FindObjectOfType(typeof(AnimaticManager)) as AnimaticManager;
			// Assumes IntroAnimation holds an AnimaticManager; without one this throws and the
			// loading objects are never destroyed.
			animaticManager.Init(true);
			
			Destroy(this.gameObject);
			Destroy(gameScreen.gameObject);
			Destroy(loadCamera.gameObject);
		} else if (loadSceneType == LoadSceneTypes.TitleScreen) {
			Application.LoadLevel("TitleScreen");
		} else if (loadSceneType == LoadSceneTypes.HomeBase) {
			Application.LoadLevel("HomeBase");
		} else if (loadSceneType == LoadSceneTypes.Storyboard1) {
			Application.LoadLevel("Storyboard1");
		} else if (loadSceneType == LoadSceneTypes.Storyboard2) {
			Application.LoadLevel("Storyboard2");
		} else if (loadSceneType == LoadSceneTypes.Storyboard3) {
			Application.LoadLevel("Storyboard3");
		} else if (loadSceneType == LoadSceneTypes.Storyboard4) {
			Application.LoadLevel("Storyboard4");
		} else if (loadSceneType == LoadSceneTypes.Storyboard5) {
			Application.LoadLevel("Storyboard5");
		}
	}

	public static LoadSceneTypes StoryboardNumToStoryboardLoadSceneType(int storyboardNum) {
		// Case-insensitive parse; a number with no matching value, such as 0 or 6, throws
		// ArgumentException.
		return (LoadSceneTypes) Enum.Parse(typeof(LoadSceneTypes), "Storyboard" + storyboardNum, true);
	}
}
