/*
 * Plays audio and steps a frame counter in time with it, broadcasting ChangedFrame to this object
 * and its children for each frame. Run seeks the audio and animation to frame / fps, then starts a
 * loop that broadcasts and waits until the audio reaches that frame's time.
 */
using UnityEngine;
using System.Collections;

public class FrameSetter : MonoBehaviour {
	public int frame = 0;
	public float fps = 24;
	public bool playAutomatically = false;
	
	private int skipAheadNum = 0;
	
	// Use this for initialization
	void Start () {
		if(playAutomatically){
			Run();
		}
	}
	
	public Coroutine Run(){
		// At 24 fps, frame 48 seeks to 2 seconds.
		audio.time = frame / fps;
		animation[animation.clip.name].time = frame/fps;
		return StartCoroutine(RunRoutine());
	}
	// Update is called once per frame
	void Update () {
	
	}
	
	IEnumerator RunRoutine () {
		if(!AudioManager.Singleton.SoundEnabled){
				audio.volume = 0.0f;
		}
		
		audio.Play();
		// The loop has no exit and runs until the coroutine is stopped.
		for(int i = frame ; ; i++){
			frame = i + skipAheadNum;
			SetFrame();
			while(audio.time < i / fps){
				yield return null;
			}
			
		}
	}
	
	[ContextMenu("SetFrame")]
	public void SetFrame(){
		BroadcastMessage("ChangedFrame",frame,SendMessageOptions.DontRequireReceiver);
	}
	
	[ContextMenu("SetFrameAll")]
	public void SetFrameAll(){
		audio.time = frame / fps;
		animation[animation.clip.name].time = frame / fps;
		animation.enabled = true;
		animation.Sample();
		BroadcastMessage("ChangedFrame",frame,SendMessageOptions.DontRequireReceiver);
	}
	
	void AnimationEnded(int f){
	
	}
}
