/*
 * Holds storyboard 5's audio clip. The first instance to wake becomes Singleton.
 */
using UnityEngine;

public class Storyboard5Sounds : MonoBehaviour {

	public static Storyboard5Sounds Singleton;
	
	public AudioClip sb5;
	
	void Awake()
	{
		if(Singleton == null)
			Singleton = this;
	}


}
