/*
 * At start, removes the BlackBarContainer object when the screen layout calls for it.
 */
using UnityEngine;

public class BlackBarCamera : MonoBehaviour {

	
	public BlackBarCamera(){
		
	}
	
	void Start(){ 
		// && binds tighter than ||, so any 4:3 screen qualifies, on any platform.
		if( Utilities.IsiOS && !Utilities.IsiPhone3By2 || (AspectRatios.GetAspectRatio() == AspectRatio.Aspect4by3)){
			
			if(GameObject.Find("BlackBarContainer") != null){
				Destroy(GameObject.Find("BlackBarContainer"));   
			}
		}
	}
}
