/*
 * Social dialog whose Show resets its Facebook and Twitter buttons.
 */
using UnityEngine;

public class DialogSocial : MonoBehaviour {
	public tk2dButton facebookButton;
	public tk2dButton twitterButton;

	void Start() {

	}

	public void Show() {
		facebookButton.ForceReset();
		twitterButton.ForceReset();
	}
}
