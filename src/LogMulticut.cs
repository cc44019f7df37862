using UnityEngine;
using System.Collections;

// For Multi-Cut water level
public class LogMulticut : MonoBehaviour {
	/// <summary>
	/// Indexed by remaining cuts minus one, so index 0 shows when one cut remains.
	/// </summary>
	public Material[] multiCutMaterials; // total 4 material: 3 needs to be cut + 1 after last cut
	public GameObject numberPlane;
	
	// for tweaking the start collider
	public BoxCollider topStartBoxCollider;
	public BoxCollider bottomStartBoxCollider;
	
	private TossableItem tossItem;
	private bool isRotationInProgress;
	
	public Vector3 overrideNumberPlaneLocalRotation;

	// Use this for initialization
	void Start () {
		tossItem = this.GetComponent<TossableItem>();
		
		UpdateMaterial();
	}
	
	void UpdateMaterial() { // update after a cut
		if (tossItem.NumOfCutsRemaining>0) {
			numberPlane.renderer.enabled = true;
			Material mat = numberPlane.renderer.material;
			// Assigning the array entry replaces the plane's material; the instance read the line
			// before is not used.
			mat = multiCutMaterials[tossItem.NumOfCutsRemaining - 1];
			numberPlane.renderer.material = mat;
		} else {
			numberPlane.renderer.enabled = false;
		}
	}
	
	void UpdateMaterialBeforeCut() { // update before a cut
		// Shows the count as it was before the latest cut, one above the current remaining cuts.
		if (tossItem.NumOfCutsRemaining + 1 > 0) {
			numberPlane.renderer.enabled = true;
			Material mat = numberPlane.renderer.material;
			mat = multiCutMaterials[tossItem.NumOfCutsRemaining];
			numberPlane.renderer.material = mat;
		} else {
			numberPlane.renderer.enabled = false;
		}
	}
	
	public void Cut(TossableItem item) {	// called by TossableItem's SendMessage
		if (tossItem.NumOfCutsRemaining>=0) {	// should be always true because TossableItem called
			// NumOfCuts equal to 1 means this is the first cut, so the start colliders grow only
			// once.
			if(tossItem.NumOfCuts == 1) { // the first cut, need to increase start collider size
				IncreaseStartColliderSize();
			}
			
			if(isRotationInProgress){
				// Stopping by name works only because the coroutine was started by name.
				StopCoroutine("RotateNumber");
				isRotationInProgress = false;
			}
			
			StartCoroutine("RotateNumber");
		} 
	}
	
	
	public IEnumerator RotateNumber() {
		isRotationInProgress = true;
		Transform numPlaneTransform = numberPlane.transform;
		Vector3 eulerAngles = overrideNumberPlaneLocalRotation;
		
		// ease in
		float halfRotateTime = 0.12f; // increase value to make the rotation slower
		float timePassed = 0.0f;

		// hide it by turning it edge-on
		eulerAngles.x = 90;
		// Starts edge-on at 90 degrees so the plane is hidden before it spins.
		numPlaneTransform.localEulerAngles = eulerAngles;

		do {
			timePassed += TimeManager.DeltaTimeIgnoringFixedTime();		
			
			// The first half spins 90 to 270 so the number is swapped only at the edge-on angle of
			// 270 degrees.
			eulerAngles.x = easeInQuad(90f, 270f, timePassed/halfRotateTime);
			numPlaneTransform.localEulerAngles = eulerAngles;
			yield return null;
		} while(timePassed < halfRotateTime);
		
		UpdateMaterial();
		// Time overshooting the first half carries into the second, so the total stays near 0.24
		// s.
		timePassed -= halfRotateTime;
		
		// ease out
		do {
			timePassed += TimeManager.DeltaTimeIgnoringFixedTime();		
			
			eulerAngles.x = easeInQuad(270f, 450f, timePassed/halfRotateTime);
			numPlaneTransform.localEulerAngles = eulerAngles;
			yield return null;
		} while(timePassed < halfRotateTime);
		
		// Ends edge-on at 90 degrees, the same angle it started from.
		eulerAngles.x = 90;
		numPlaneTransform.localEulerAngles = eulerAngles;
		isRotationInProgress = false;
	}
	
	float easeInQuad(float start, float end, float value){
		end -= start;
		return end * value * value + start; // from iTween script
	}
	
	// size modification after 1 cut
	void IncreaseStartColliderSize() {
		// Each collider grows by 0.10 in y and its center shifts half of that, so one edge stays
		// fixed; top and bottom shift in opposite directions.
		float dy = 0.10f;
		
		// top
		Vector3 tempSize = topStartBoxCollider.size;
		tempSize.y += dy;
		Vector3 tempCenter = topStartBoxCollider.center;
		tempCenter.y -= dy / 2f;
		
		topStartBoxCollider.size = tempSize;
		topStartBoxCollider.center = tempCenter;
		
		// bottom
		tempSize = bottomStartBoxCollider.size;
		tempSize.y += dy;
		tempCenter = bottomStartBoxCollider.center;
		tempCenter.y += dy / 2f;
		
		bottomStartBoxCollider.size = tempSize;
		bottomStartBoxCollider.center = tempCenter;
	}
}
