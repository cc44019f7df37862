/*
 * Refreshes the lock state of each storyboard button on every Show. A storyboard counts as
 * unlocked when GlobalStorage reports it watched. Otherwise its button is disabled, its sprite
 * blackened, its title replaced with LOCKED and its lock icon set swinging.
 */
using UnityEngine;
using System.Collections;

public class DialogCutscene : MonoBehaviour {
	public GameObject[] storyboards;

	// Each storyboard's own title, read before a lock first replaces it with "LOCKED".
	private string[] titles;

	private void SetupStoryboards() {
		for(int i = 0 ; i < storyboards.Length ; i ++) {
			SetupStoryboard(i);
		}
	}

	private void SetupStoryboard(int storyboardIndex) {
		GameObject storyboard = storyboards[storyboardIndex];
		tk2dButton button = storyboard.GetComponent<tk2dButton>();
		tk2dTextMesh title = storyboard.transform.FindChild("Title").gameObject.GetComponent<tk2dTextMesh>();
		tk2dSprite sprite = storyboard.GetComponent<tk2dSprite>();
		GameObject lockIcon = storyboard.transform.FindChild("LockIcon").gameObject;
		if(titles == null) titles = new string[storyboards.Length];
		if(titles[storyboardIndex] == null) titles[storyboardIndex] = title.text;

		// GlobalStorage numbers storyboards from 1, so array element 0 checks storyboard 1.
		if(GlobalStorage.Instance.WasStoryboardWatched(storyboardIndex + 1)) {
			lockIcon.renderer.enabled = false;
			button.enabled = true;
			sprite.color = Color.white;
			title.text = titles[storyboardIndex];
			title.Commit();
		} else {
			button.enabled = false;
			sprite.color = Color.black;
			title.text = "LOCKED";
			title.Commit();

			Hashtable args = new Hashtable();
			// Each lock gets its own random swing between -0.04 and 0.04 about z; ignoretimescale
			// keeps it moving while time is scaled to zero.
			args.Add("amount", Vector3.forward * Random.Range(-0.04f, 0.04f));
			args.Add("looptype", iTween.LoopType.pingPong);
			args.Add("time", 0.5f);
			args.Add("ignoretimescale", true);
			args.Add("easetype", iTween.EaseType.easeInOutQuad);
			// A lock already swinging from an earlier Show keeps its one tween.
			if(lockIcon.GetComponent<iTween>() == null) iTween.RotateBy(lockIcon, args);
		}
	}

	public void Show() {
		SetupStoryboards();
	}
}
