/*
 * Holds storyboard 4's audio clip. The first instance to wake becomes Singleton.
 */
using UnityEngine;

public class Storyboard4Sounds : MonoBehaviour {

	public static Storyboard4Sounds Singleton;
	
	public AudioClip sb4;
	
	void Awake()
	{
		if(Singleton == null)
			Singleton = this;
	}


}
