using UnityEngine;

/// <summary>
/// Asks whether to watch the tutorial again; it waits hidden (inactive) in the scene. Open shows
/// it; its two buttons send ButtonHit "replay" or "skip", which hides it and reports the choice
/// once through ReplayTutorialEvent.
/// </summary>
public class ReplayTutorialPopup : MonoBehaviour {
	public delegate void ReplayTutorialHandler(bool replay);
	public event ReplayTutorialHandler ReplayTutorialEvent;

	private bool isOpen;

	public void Open() {
		isOpen = true;
		gameObject.SetActive(true);
	}

	void ButtonHit(string message) {
		if (!isOpen || (message != "replay" && message != "skip")) {
			return;
		}
		isOpen = false;
		gameObject.SetActive(false);
		if (ReplayTutorialEvent != null) {
			ReplayTutorialEvent(message == "replay");
		}
	}
}
