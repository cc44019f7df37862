/*
 * Settings dialog with a main panel and a reset confirmation panel; the main panel has a mobile
 * and a PC variant, picked by Utilities.IsMobile. Show opens the main panel, tints the music and
 * sound buttons green when enabled and red when off, and writes the app version into both
 * variants' texts. ShowConfirm swaps to the confirmation panel. Both end by resetting all five
 * buttons.
 */
using UnityEngine;
using System.Collections;

public class DialogSettings : MonoBehaviour {
	public tk2dButton yeahButton;
	public tk2dButton nahButton;
	public tk2dButton resetButton;
	public tk2dButton musicButton;
	public tk2dButton sfxButton;
	public TextMesh versionText;
	public TextMesh versionTextPC;
	public GameObject resetParent;
	public GameObject mainParent;
	public GameObject mainParentPC;

	void Start() {
		Hashtable args = new Hashtable();
		args.Add("amount", Vector3.forward * -0.002f);
		args.Add("looptype", iTween.LoopType.pingPong);
		args.Add("time", 0.5f);
		args.Add("ignoretimescale", true);
		args.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTween.RotateBy(nahButton.gameObject, args);
	}

	public void Show() {
		Color onColor = new Color(0.24705882352941180f, 0.80784313725490198f, 0.16078431372549021f);
		Color offColor = new Color(0.80000001192092896f, 0.06666666269302368f, 0.06666666269302368f);

		// Exactly one main variant is active; the confirmation panel starts hidden.
		mainParent.SetActive(Utilities.IsMobile);
		mainParentPC.SetActive(!Utilities.IsMobile);
		resetParent.SetActive(false);
		
		musicButton.GetComponent<tk2dSprite>().color = AudioManager.Singleton.MusicEnabled ? onColor : offColor;
		sfxButton.GetComponent<tk2dSprite>().color = AudioManager.Singleton.SoundEnabled ? onColor : offColor;
		
		ResetButtons();

		versionText.text = "Version: " + Utilities.appVersion;
		versionTextPC.text = versionText.text;
	}

	public void ShowConfirm() {
		mainParent.SetActive(false);
		mainParentPC.SetActive(false);
		resetParent.SetActive(true);

		ResetButtons();
	}

	private void ResetButtons() {
		yeahButton.ForceReset();
		nahButton.ForceReset();
		resetButton.ForceReset();
		musicButton.ForceReset();
		sfxButton.ForceReset();
	}
	
}
