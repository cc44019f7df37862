/*
 * A TossableItem that needs two separate cuts. Exits 1 or 2 complete the first set and exits 3 or
 * 4 the second, and each set shows its overlay until both are done and the item completes.
 */
using UnityEngine;

public class FourWayTossableItem : TossableItem {

	public Renderer set1MarkOverlay;
	public Renderer set2MarkOverlay;
	
	private bool set1Complete;
	private bool set2Complete;
	
	private void Awake() {
		RequiredNumOfCuts = 2;
	}
	
	public bool Set1Complete {
		get {
			return set1Complete;
		}
	}
	
	public bool Set2Complete {
		get {
			return set2Complete;
		}
	}
	
	/// <summary>
	/// Returns true only when a set is newly completed; a repeated exit of a finished set returns
	/// false and adds no cut. For example, exit "3" then exit "1": the first call counts one cut
	/// and sends Cut, and the second hides both overlays and completes the item.
	/// </summary>
	public override bool MarkGoal(Collider end) {
		string exitIndex = string.Empty;
		bool result = false;

		if((!isComplete) && (isGoal) && (end.name == goalName)) {

			exitIndex = GetExitColliderIndex(goalName);
			
			if(exitIndex == "1" || exitIndex == "2") {
				if(!set1Complete) {
					set1Complete = true;
					set1MarkOverlay.enabled = true;
					
					numOfCuts ++;
					
					if(set1Complete && set2Complete) {
						set1MarkOverlay.enabled = false;
						set2MarkOverlay.enabled = false;
						
						MarkComplete();
					} else {
						SendMessage("Cut", this, SendMessageOptions.DontRequireReceiver);
					}
					result = true;
				}
			} else if(exitIndex == "3" || exitIndex == "4") {
				if(!set2Complete) {
					set2Complete = true;
					set2MarkOverlay.enabled = true;
					
					numOfCuts ++;
					
					if(set1Complete && set2Complete) {
						
						set1MarkOverlay.enabled = false;
						set2MarkOverlay.enabled = false;
						
						MarkComplete();
					} else {
						SendMessage("Cut", this, SendMessageOptions.DontRequireReceiver);
					}
					result = true;
				}
			}
			
			Reset();
		} else {
			if(isComplete) {
				Reset ();
			}
			result = false;
		}
		
		return result;
	}
}
