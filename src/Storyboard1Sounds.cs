/*
 * Holds storyboard 1's clip; the first instance to wake becomes Singleton.
 */
using UnityEngine;

public class Storyboard1Sounds : MonoBehaviour {

	public static Storyboard1Sounds Singleton;
	
	public AudioClip sb1;

	void Awake(){
		if(Singleton == null){
			Singleton = this;
		}
	}
}
