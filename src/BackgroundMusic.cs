/*
 * Loads one music clip into a static field shared by every instance and plays it through
 * AudioManager's music pool. The returned source is kept for ducking, low-pass filtering and
 * pausing. Only the first instance to wake becomes Singleton. DuckVolume and Pause check for a
 * missing source.
 */
using System;
using UnityEngine;

using Random = UnityEngine.Random;

public class BackgroundMusic : MonoBehaviour {
	
	private static AudioClip bgMusicClip;
	public static BackgroundMusic Singleton;
	
	float highVol = 0.8f;
	float lowVol = 0.1f;	
	
	public AudioSource bgMusicSource;
	
	void Awake()
	{	
		if(Singleton == null){
			Singleton = this;
		}
		
		if (bgMusicClip == null) {
			LoadMusic();
		}
	}
	
	public void DuckVolume(bool duck)
    {
		if(!bgMusicSource)
			return;
		
        if(duck)
        {
			bgMusicSource.volume = lowVol;
        }
        else
        {
			bgMusicSource.volume = highVol;
        }
    }
	
	
	
	public void LowPass(bool enable)
	{
		
		AudioLowPassFilter filter;
		filter = bgMusicSource.GetComponent<AudioLowPassFilter>();
		
		if (filter == null) {
			filter = bgMusicSource.gameObject.AddComponent<AudioLowPassFilter>();
			filter.cutoffFrequency = 2000f;
			filter.lowpassResonaceQ = 1f;
		}
		
        filter.enabled = enable;
	}
	 	
	public void Pause()
	{
		if(bgMusicSource != null)
			bgMusicSource.Pause();
	}

	public void Play()
    {
		if(bgMusicClip == null) 
			LoadMusic();
		
		// PlayMusic reuses a pooled source already holding this clip, so calling Play again
		// restarts that source rather than adding another.
		bgMusicSource = AudioManager.Singleton.PlayMusic(bgMusicClip, highVol, 1.0f);
    }
	
	protected void LoadMusic()
	{
		bgMusicClip = Resources.Load("Audio/bg_w1") as AudioClip;
	}
}
