/*
 * Holds the home-base audio clips set in the inspector and exposes the first instance that wakes
 * through the static field; any later instance leaves that field unchanged.
 */
using UnityEngine;

public class HomeBaseSounds : MonoBehaviour {
	
	public static HomeBaseSounds Singleton;

	public AudioClip homeBaseAmbiance;
	public AudioClip homeBaseFireplace;
	public AudioClip mapOpen;
	public AudioClip mapClose;
	public AudioClip uiClick;
	public AudioClip mailOpen;
	public AudioClip mailClose;
	public AudioClip doorBellMail;
	public AudioClip fireWoosh;
	public AudioClip[] jackGrunts;
	public AudioClip jackAnimalFanfareSound;
	public AudioClip pop;
	public AudioClip buckAnimalFanfareSound;
	public AudioClip[] buckTalkSounds;
	public AudioClip buckTalkBabble;
	
	
	void Awake() {
		if(Singleton == null)
			Singleton = this;
	}
}
