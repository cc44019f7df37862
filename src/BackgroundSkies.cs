/*
 * Sets the world's sky texture and flashes the sky's colour when lumber time starts. Awake
 * subscribes to the static TimeManager event and OnDestroy unsubscribes, so a destroyed instance
 * is no longer called. The flash sequence is an opening flash, an ominous tint, a wait scaled to
 * the timer's remaining share, a double lightning flicker, and then normal colour. Every tween
 * ignores the time scale, and every wait uses real time, so the sequence keeps pace even when game
 * time is slowed.
 */
using UnityEngine;
using System;
using System.Collections;

public class BackgroundSkies : MonoBehaviour {
	public Renderer skyClouds;
	public FrozenTimer gameTimer;
	
	public Color ominousColor = new Color(0.2f, 0.2f, 0.2f, 1f);
	public Color normalColor = new Color(0.25f, 0.25f, 0.25f, 1f);
	public Color lightningColor = new Color(0.6f, 0.6f, 0.6f, 1f);
	public Color almostBlackColor = new Color(0.05f ,0.05f, 0.05f, 1f);
	
	bool useInitialLightning = true;
	
	public bool enableLumberTimeFlash = true;
	
	void Awake()
	{
		TimeManager.LumberTimeEntryEvent += LumberTimeEntryHandler;
	}
	
	void Start()
	{
		SetBackgroundSkies();
	}
	
	
	public void SetBackgroundSkies()
    {
        String[] bgFileNames = new string[] { "BackgroundValley", "BackgroundRainforest", "BackgroundMountain" };

        int bgNum = 0;
        if (GlobalStorage.Instance.ActiveLevelDetailsObject != null)
        {
            bgNum = GlobalStorage.Instance.ActiveLevelDetailsObject.WorldNum - 1;
            // Same world-to-index mapping as the background graphics: world 3 gives index 2, and
            // out-of-range worlds are clamped to 0 or 2.
            bgNum = Mathf.Clamp(bgNum, 0, bgFileNames.Length - 1);
        }

        string fileName = bgFileNames[bgNum];

        skyClouds.material.mainTexture = Resources.Load("Backgrounds/" + fileName + "_sky", typeof(Texture2D)) as Texture2D;
    }

	public void StartSkyLightning()
	{
		if(this.enabled)
			StartCoroutine(SkyLightningCo());
	}	
	
	public void StopSkyLightning()
	{
		if(this.enabled && enableLumberTimeFlash) {
			// This cuts the lightning sequence off wherever it is, then eases back to normal over
			// 0.16 seconds. Unlike StartSkyLightning, this also requires enableLumberTimeFlash.
			StopAllCoroutines();
			iTween.ColorTo(skyClouds.gameObject, iTween.Hash("color", normalColor, 
			                                          "time", 0.16f, "ignoretimescale", true));
		}
	}
	
	public void TweenColor(Color c)
	{
		iTween.ColorTo(skyClouds.gameObject, iTween.Hash("color", c, 
			                                          "time", 0.16f, "ignoretimescale", true));
	}
	
	IEnumerator SkyLightningCo()
	{
        // With useInitialLightning true, the sequence opens with a quick 0.05-second flash.
        // Otherwise it dims to near-black over 0.1 seconds.
        if (useInitialLightning)
        {
            iTween.ColorTo(skyClouds.gameObject, iTween.Hash("color", lightningColor, "time", 0.05f, "ignoretimescale", true));
        }
        else
        {
            iTween.ColorTo(skyClouds.gameObject, iTween.Hash("color", almostBlackColor, 
			                                          "time", 0.1f, "ignoretimescale", true));
        }
		
		yield return StartCoroutine(Utilities.WaitForRealtime(0.1f));
		
		iTween.ColorTo(skyClouds.gameObject, iTween.Hash("color", ominousColor,
			                                          "time", 0.1f, "ignoretimescale", true));
		
		// The second flash lands at 80 percent of the time left. With MaxPrimaryTime 30 and
		// TimerPercentLeft 0.5, the wait is 30 × 0.5 × 0.8 = 12 seconds.
		float timeUntilWarning = gameTimer.MaxPrimaryTime * gameTimer.TimerPercentLeft * 0.8f;
		
		yield return StartCoroutine(Utilities.WaitForRealtime(timeUntilWarning));
		
		// lightning
		iTween.ColorTo(skyClouds.gameObject, iTween.Hash("color", lightningColor,
			                                          "time", 0.05f, "ignoretimescale", true));
		yield return StartCoroutine(Utilities.WaitForRealtime(0.05f));
		
		iTween.ColorTo(skyClouds.gameObject, iTween.Hash("color", ominousColor,
			                                          "time", 0.05f, "ignoretimescale", true));
		yield return StartCoroutine(Utilities.WaitForRealtime(0.1f));
		
		iTween.ColorTo(skyClouds.gameObject, iTween.Hash("color", lightningColor,
			                                          "time", 0.05f, "ignoretimescale", true));
		yield return StartCoroutine(Utilities.WaitForRealtime(0.05f));
		
		iTween.ColorTo(skyClouds.gameObject, iTween.Hash("color", normalColor,
			                                          "time", 0.1f, "ignoretimescale", true));
		
	}
	
	void LumberTimeEntryHandler()
	{
		if (enableLumberTimeFlash) {
			StartSkyLightning();
		}
	}
	
	void OnDestroy()
	{
		TimeManager.LumberTimeEntryEvent -= LumberTimeEntryHandler;
	}
}
