/*
 * Gift prompt: Start sets the yes button rocking slightly about z in an endless ping-pong that
 * ignores time scale, and Show resets both buttons.
 */
using UnityEngine;
using System.Collections;

public class DialogGift : MonoBehaviour {
	public tk2dButton yeahButton;
	public tk2dButton nahButton;

	void Start() {
		Hashtable args = new Hashtable();
		args.Add("amount", Vector3.forward * -0.002f);
		args.Add("looptype", iTween.LoopType.pingPong);
		args.Add("time", 0.5f);
		args.Add("ignoretimescale", true);
		args.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTween.RotateBy(yeahButton.gameObject, args);
	}

	public void Show() {
		yeahButton.ForceReset();
		nahButton.ForceReset();
	}
}
