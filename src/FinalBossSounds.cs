/*
 * The first instance to wake becomes Singleton, and later ones leave it unchanged.
 */
using UnityEngine;

public class FinalBossSounds : MonoBehaviour {
	public AudioClip[] bossLaughs;
	
	public static FinalBossSounds Singleton;
	
	void Awake(){
		if(Singleton == null){
			Singleton = this;
		}
		
	}
}
