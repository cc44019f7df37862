/*
 * Holds storyboard 2's clip; the first instance to wake becomes Singleton.
 */
using UnityEngine;

public class Storyboard2Sounds : MonoBehaviour {

	public static Storyboard2Sounds Singleton;
	
	public AudioClip sb2;

	void Awake(){
		if(Singleton == null){
			Singleton = this;
		}
	}
}
