using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates a pool of avaialble audio sources to be used on demand
/// to play sounds.
/// 
/// This script controls all programticaly created audio and is 
/// a singleton meaning only 1 can ever exist.
/// </summary>
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Every pooled source, whether it currently plays music or sound; created in Awake and grown
    /// on demand by CreateAudioSource.
    /// </summary>
    private List<AudioSource> audioSources;
	
	/// <summary>
	/// Sources handed out by PlayMusic; NextFree never returns one of these while it is listed
	/// here.
	/// </summary>
	private List<AudioSource> musicSources = new List<AudioSource>();
	private List<AudioSource> soundSources = new List<AudioSource>();
	
	/// <summary>
	/// Restored volume after ducking; duckLowVol is never assigned, so ducking drops volume to the
	/// float default of zero.
	/// </summary>
	private float duckHighVol = 0.8f;
	private float duckLowVol;
	
	/// <summary>
	/// Built once and reused; LINQ re-evaluates it on each FirstOrDefault, so it always reflects
	/// the current playing state.
	/// </summary>
	IEnumerable<AudioSource> freeAudioSourceQuery;
    AudioSource NextFree {
        get
        {
            if (this.freeAudioSourceQuery == null) {
                this.freeAudioSourceQuery = from item in this.audioSources
                    where !item.isPlaying && !musicSources.Contains(item)
                    select item;
            }
            // A finished music source is still skipped while it is in musicSources, so music
            // sources are never reused for sound.
            AudioSource ret = this.freeAudioSourceQuery.FirstOrDefault();
            if (ret == null) {
                // The pool has no upper bound: when every source is busy a new one is added
                // permanently.
                ret = this.CreateAudioSource();
            }
			// Clears any earlier role so the caller can re-register the source as music or sound.
			musicSources.Remove(ret);
			soundSources.Remove(ret);
            return ret;
        }
    }
	
	private int initialObjectCount = 15;
	private Transform t;
	
    public void DuckVolume(bool duck, AudioSource src)
    {
        if(duck)
        {
			src.volume = duckLowVol; 
        }
        else
        {
			src.volume = duckHighVol;
        }
    }

	private static AudioManager mySingleton;
	
	#region CONTSTRUCTORS

	/// <summary>
	/// Lazily finds or creates the instance, so callers can use it before any scene object has run
	/// Awake.
	/// </summary>
	public static AudioManager Singleton{ 
		get{            
            if (AudioManager.mySingleton == null) {
                AudioManager.mySingleton = UnityEngine.Object.FindObjectOfType(typeof(AudioManager)) as AudioManager;

                if(AudioManager.mySingleton == null){
					GameObject singletonGO = new GameObject("AudioManager");
					AudioManager.mySingleton = singletonGO.AddComponent<AudioManager>();
				}
            }            
			return AudioManager.mySingleton;		 
		}
	}
	
	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	void Awake()
    {
        // A second manager removes only its own component, leaving its GameObject in place.
        if (AudioManager.mySingleton == null) {
			AudioManager.mySingleton = this;
			
			DontDestroyOnLoad(this.gameObject);

        } else if (AudioManager.mySingleton != this) {
            // Returning here skips creating a second pool for the duplicate.
            UnityEngine.Object.Destroy(this);
            return;
        }
		
		t = transform;
		
		// Create a bunch of sources
		audioSources = new List<AudioSource>(this.initialObjectCount);
		for (int i = 0; i < this.initialObjectCount; i++) {
			this.CreateAudioSource();
		}
    }
	
	/// <summary>
	/// Clears clips and settings on sound sources after each scene load; music sources keep playing
	/// across loads.
	/// </summary>
	void OnLevelWasLoaded(int levelIdx)
	{
		// Awake may have returned early on a duplicate, leaving the pool unset.
		if (!ReferenceEquals(this.audioSources, null)) {
			for (int i = 0; i < this.soundSources.Count; i++) {
				var src = this.soundSources[i];
	            src.clip = null;
	            src.loop = false;
	            src.volume = 1.0f;
	            src.pitch = 1.0f;
			}
		}
	}
	#endregion
	
	#region PROPERTIES

	public bool MusicEnabled {
		get {
			return SaveData.GetMusicEnabled();
		}
	}
	
	public bool SoundEnabled {
		get {
			return SaveData.GetSoundEnabled();
		}
	}
	
	public AudioLowPassFilter LowPassFilter {
		get {
			// Added on first use with a 2000 Hz cutoff; later calls return that same filter.
			AudioLowPassFilter filter = this.GetComponent<AudioLowPassFilter>();
			if (filter == null) {
				filter = this.gameObject.AddComponent<AudioLowPassFilter>();
				filter.cutoffFrequency = 2000f;
				filter.lowpassResonaceQ = 1f;
			}
			return filter;
		}
	}
	#endregion
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy()
    {
        // Reset the singleton
        if (AudioManager.mySingleton == this) {
            AudioManager.mySingleton = null;
        }
    }
	
	/// <summary>
	/// Creates an audio source.
	/// </summary>
	/// <returns>
	/// The audio source.
	/// </returns>
	AudioSource CreateAudioSource()
    {
        GameObject g = new GameObject("audioSrc");
        // The child is moved under this persistent object, so it lives and dies with the manager.
        DontDestroyOnLoad(g);		// will destroy howver it is a child of this so will also destroy and dont wnat it too be destroyed
        AudioSource a = g.AddComponent<AudioSource>();
        a.playOnAwake = false;
        a.loop = false;
        audioSources.Add(a);
        a.transform.parent = this.t;
        return a;
    }
	
	// Create new audio source if none free are available
	public AudioSource Play(AudioClip clip, float volume, float pitch, bool loop)
    {
		AudioSource src = NextFree;
        src.clip = clip;
        src.loop = loop;
        src.volume = volume;
        src.pitch = pitch;
		
		// When sound is off the source is still configured and returned, but it is not played or
		// tracked as sound.
		if (SoundEnabled) {
			// plays sounds and music so make sure we do this for sfx
			soundSources.Add(src);
			src.Play();
		}
        
        return src;
    }
	
	/// <summary>
	/// Play the specified clip.
	/// </summary>
	/// <param name='clip'>
	/// Clip.
	/// </param>
	public AudioSource Play(AudioClip clip)
	{
		return Play (clip, 1.0f, 1.0f, false);
	}
	
	/// <summary>
	/// Play the specified clip and loop.
	/// </summary>
	/// <param name='clip'>
	/// Clip.
	/// </param>
	/// <param name='loop'>
	/// Loop.
	/// </param>
	public AudioSource Play(AudioClip clip, bool loop)
	{
		return Play (clip, 1.0f, 1.0f, loop);
	}
	
	/// <summary>
	/// Play the specified clip and volume.
	/// </summary>
	/// <param name='clip'>
	/// Clip.
	/// </param>
	/// <param name='volume'>
	/// Volume.
	/// </param>
	public AudioSource Play(AudioClip clip, float volume)
	{
		return Play (clip, volume, 1.0f, false);
	}
	
	/// <summary>
	/// Play the specified clip, volume and pitch.
	/// </summary>
	/// <param name='clip'>
	/// Clip.
	/// </param>
	/// <param name='volume'>
	/// Volume.
	/// </param>
	/// <param name='pitch'>
	/// Pitch.
	/// </param>
	public AudioSource Play(AudioClip clip, float volume, float pitch)
	{
		return Play (clip, volume, pitch, false);
	}
	
	public AudioSource PlayMusic(AudioClip clip)
	{
		return PlayMusic(clip, 1f, 1f);	
	}
	
	public AudioSource PlayMusic(AudioClip clip, float volume, float pitch)
	{	
		AudioSource mySource = null;
		bool soureContainsClip = false;
		// Reuses the source already holding this clip, so calling twice does not stack two copies
		// of the same track.
		foreach(AudioSource source in musicSources) {
			if(source.clip == clip) {
				mySource = source;
				soureContainsClip = true;
				break;
			}
		}
		
		if (mySource == null) {
			// A new music source is pulled from the free pool, which also removes it from
			// soundSources.
			mySource = NextFree;
		}
		
		if (!soureContainsClip) {
	        mySource.clip = clip;
		}
        mySource.loop = true;
        mySource.volume = volume;
        mySource.pitch = pitch;
		if (!musicSources.Contains(mySource)) {
			musicSources.Add(mySource);
		}
		// The source is registered as music even when music is disabled, so ToggleMusic can start
		// it later.
		if (MusicEnabled) {
	        mySource.Play();
		}
        
        return mySource;
	}
	
	public AudioSource GetAudioSourceByName(string name)
	{
		AudioSource ret = null;
		foreach(AudioSource source in musicSources) {
			// Only music sources are searched; a source with no clip throws here.
			if(source.clip.name == name) {
				ret = source;
				break;
			}
		}
		
		return ret;
	}
	
	/// <summary>
	/// Drops volume by 4 per second of scaled time, so fading from 1 takes about 0.25 s; the source
	/// is stopped at zero.
	/// </summary>
	public IEnumerator Fade(AudioSource src)
	{
        while (true) {		
		
			src.volume -= Time.deltaTime * 4;
				
            if (src.volume <= 0f) {
                src.volume = 0f;
				src.Stop();
                yield break;
            }
            yield return null;
        }
		
	}
	
	public void ToggleMusic()
	{
		// The new value is read back from SaveData, so each source follows the stored setting.
		SaveData.SetMusicEnabled(!MusicEnabled);
		foreach(AudioSource source in musicSources) {
			if (!MusicEnabled) {
				source.Stop();
			}
			else {
				source.Play();
			}
		}
	}
	
	public void StopAllMusic()
	{
		for(int i = 0; i < musicSources.Count; i++) {
			musicSources[i].Stop();
		}
	}
	
	public void DuckMusic(bool duck)
	{
		foreach(AudioSource source in musicSources) {
			DuckVolume(duck, source);
		}
	}
	
	public void FadeMusic(bool fade)
	{
		// False does nothing; nothing restores volume after a fade.
		if(fade){
			foreach(AudioSource source in musicSources) {
				StartCoroutine(Fade(source));
			}
		}
	}
	
	public void ToggleSound()
	{
		SaveData.SetSoundEnabled(!SoundEnabled);
		
		foreach(AudioSource source in soundSources) {
			// Turning sound back on does not restart sources stopped here.
			if (!SoundEnabled) {
				source.Stop();
			}
		}
	}
	
	
}
