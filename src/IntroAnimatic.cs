/*
 * Destroys the stump-hiding plane 2 s after start. While panUp is true, LateUpdate lowers the
 * background plane by 4 units per second until it reaches -0.56, then pins it at (0, -0.56, 0).
 */
using UnityEngine;

public class IntroAnimatic : MonoBehaviour {
	
	public Transform backgroundPlane;
	public GameObject foregroundTrees;
	
	bool panUp = false;

	public GameObject logStumpHiderPLane;
	private float endHeight = -0.56f;
	
	// Use this for initialization
	void Start () {
		
		Destroy( logStumpHiderPLane, 2.0f );
	
	}
	
	void LateUpdate() {
		
		if( !panUp ) { return; }
		
		if( backgroundPlane.localPosition.y > endHeight ) {
			
			Vector3 tempPos = backgroundPlane.localPosition;
			tempPos.y = tempPos.y - Time.deltaTime * 4;
			backgroundPlane.localPosition = tempPos;
			
		} else {
			
			backgroundPlane.localPosition = new Vector3 ( 0, endHeight, 0 );
			
		}
		
	}
}
