using UnityEngine;

/// <summary>
/// Asks whether to watch the tutorial again; it waits hidden (inactive) in the scene. Open shows
/// it and makes its menu page current; its two buttons send ButtonHit "replay" or "skip", which
/// hides it, puts the previous page back and reports the choice once through ReplayTutorialEvent.
/// </summary>
public class ReplayTutorialPopup : MonoBehaviour {
	public delegate void ReplayTutorialHandler(bool replay);
	public event ReplayTutorialHandler ReplayTutorialEvent;

	public int menuIndex;	// the tk2dButton page of its buttons

	private bool isOpen;
	private int previousMenuIndex;

	public void Open() {
		isOpen = true;
		previousMenuIndex = tk2dButton.currentMenuIndex;
		tk2dButton.currentMenuIndex = menuIndex;
		gameObject.SetActive(true);
	}

	void ButtonHit(string message) {
		if (!isOpen || (message != "replay" && message != "skip")) {
			return;
		}
		isOpen = false;
		tk2dButton.currentMenuIndex = previousMenuIndex;
		gameObject.SetActive(false);
		if (ReplayTutorialEvent != null) {
			ReplayTutorialEvent(message == "replay");
		}
	}
}
