/*
 * Holds storyboard 3's clip; the first instance to wake becomes Singleton.
 */
using UnityEngine;

public class Storyboard3Sounds : MonoBehaviour {

	public static Storyboard3Sounds Singleton;
	
	public AudioClip sb3;

	void Awake(){
		if(Singleton == null){
			Singleton = this;
		}
	}
}
