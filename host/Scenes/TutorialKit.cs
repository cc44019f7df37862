using System.Collections.Generic;
using UnityEngine;
using K = Host.SceneKit;

namespace Host
{
	/// <summary>
	/// GameScene's tutorial: the prefabs LogTosser and RecordRoute instantiate (GameScene/TutorialSheet, TutorialFinger,
	/// TutorialThinPanel), the scene data of Tutorial1's demonstration (the three logs of group "tutorial1" snapped
	/// upright side by side, and the recorded swipe that cuts them from left to right), and the ReplayTutorialPopup.
	/// GameScene sets no menu page, so the sheet's button answers on the page in force when the scene is built (the
	/// zoomed map's 3, the summary's 1 on a retry); the thin panel closes on any press after its lock time.
	/// </summary>
	static class TutorialKit
	{
		const int MapPage = 3, PopupPage = 8;
		const float Step = 1f / 60;	// the recording's sample time (one frame)
		static readonly float[] LogX = { 0.9f, 0f, -0.9f };	// the poses, in the order the group's tosses spawn

		public static void Register()
		{
			Engine.RegisterPrefab("GameScene/TutorialSheet", Sheet);
			Engine.RegisterPrefab("GameScene/TutorialFinger", Finger);
			Engine.RegisterPrefab("GameScene/TutorialThinPanel", ThinPanel);
		}

		/// <summary>Wires the tutorial into a built GameScene.</summary>
		public static void Build(LogTosser tosser, RecordRoute recorder, LevelManager level, Camera uiCamera)
		{
			tosser.tutorialReminderPrefab = (GameObject)Resources.Load("GameScene/TutorialSheet");
			// GameScene sets no menu page: the sheet answers on the one in force as the level is reached.
			tosser.tutorialReminderPrefab.GetComponent<tk2dButton>().validMenuIndex = tk2dButton.currentMenuIndex;
			tosser.firstTutorialStartDelay = 0.15f;	// the logs are snapped near the top of their flight
			tosser.tutorialLogPos = new List<Vector3>();
			tosser.tutorialLogRotations = new List<Vector3>();
			foreach (float x in LogX)
			{
				tosser.tutorialLogPos.Add(new Vector3(x, 0, 5));
				tosser.tutorialLogRotations.Add(new Vector3(0, 0, 90));
			}

			recorder.tutorialFingerPrefab = (GameObject)Resources.Load("GameScene/TutorialFinger");
			recorder.tutorialThinPanelPrefab = (GameObject)Resources.Load("GameScene/TutorialThinPanel");
			// The recorded swipe at depth 5: to the gap before the last log in 2.25 s, when RecordRoute pauses for its
			// second message, then through the last log in 0.5 s, inside the slow-time bar's 3 s.
			recorder.prevRecordedPosList = new List<Vector3>();
			recorder.prevRecordedTimeSinceLast = new List<float>();
			Segment(recorder, new Vector3(-1.35f, 0, 5), new Vector3(0.45f, 0, 5), 2.25f);
			Segment(recorder, new Vector3(0.45f, 0, 5), new Vector3(1.35f, 0, 5), 0.5f);

			level.replayTutorialPopup = Popup(uiCamera);
		}

		static void Segment(RecordRoute r, Vector3 from, Vector3 to, float seconds)
		{
			int n = Mathf.RoundToInt(seconds / Step);
			for (int i = r.prevRecordedPosList.Count == 0 ? 0 : 1; i <= n; i++)
			{
				r.prevRecordedPosList.Add(Vector3.Lerp(from, to, (float)i / n));
				r.prevRecordedTimeSinceLast.Add(r.prevRecordedTimeSinceLast.Count == 0 ? 0 : Step);
			}
		}

		// The question, hidden until LevelManager opens it; its buttons are named after the message they send.
		static ReplayTutorialPopup Popup(Camera uiCamera)
		{
			ReplayTutorialPopup popup = K.Add<ReplayTutorialPopup>("ReplayTutorialPopup", null, 0, 0, -3);
			popup.menuIndex = PopupPage;
			Transform p = popup.transform;
			K.Plane("ReplayBackground", p, 0, 0, 0.5f);
			K.Text("ReplayQuestion", p, 0, 0.3f, "WATCH THE TUTORIAL AGAIN?");
			K.Button("replay", p, -0.4f, -0.2f, popup.gameObject, "replay", PopupPage, 0.5f, 0.2f).viewCamera = uiCamera;
			K.Button("skip", p, 0.4f, -0.2f, popup.gameObject, "skip", PopupPage, 0.5f, 0.2f).viewCamera = uiCamera;
			Layers.ChangeLayersRecursively(p, LayerMask.NameToLayer("UI"));
			popup.gameObject.SetActive(false);
			return popup;
		}

		// The sheet shown after each demonstrated group: the whole sheet is its button; TutorialSheet.Start moves it
		// to the origin and fills "Bubble/Tap To Continue"; the tap animation plays on it.
		static GameObject Sheet()
		{
			GameObject go = K.Button("TutorialSheet", null, 0, 0, null, "", MapPage, 2.6f, 2).gameObject;
			go.GetComponent<tk2dButton>().targetObject = go;
			TutorialSheet sheet = go.AddComponent<TutorialSheet>();
			sheet.tutorialImageName = "chop";
			sheet.tutorialImgRenderer = K.Plane("TutorialImage", go.transform, 0, 0.1f, -0.1f);
			GameObject bubble = K.Obj("Bubble", go.transform, 0, -0.7f, -0.2f);
			K.Text("Tap To Continue", bubble.transform, 0, 0, "");
			TutorialTapAnim tap = K.Add<TutorialTapAnim>("TapAnim", go.transform, 0.8f, 0.3f, -0.2f);
			tap.tapDownRenderer = K.Plane("TapDown", tap.transform, 0, 0);
			tap.spinningLogTransform = K.Plane("SpinningLog", tap.transform, 0, 0.2f).transform;
			Layers.ChangeLayersRecursively(go.transform, LayerMask.NameToLayer("UI"));
			return go;
		}

		// The finger (or mouse pointer) that follows the demonstrated swipe among the logs.
		static GameObject Finger()
		{
			tk2dSprite sprite = K.Sprite("TutorialFinger", null, 0, 0);
			sprite.Collection = AnimalPrefabs.Sprites("finger", "mouse");
			sprite.gameObject.AddComponent<TutorialFinger>().sprite = sprite;
			sprite.gameObject.layer = LayerMask.NameToLayer("3DAboveLine");
			return sprite.gameObject;
		}

		// RecordRoute's message panel, placed by its lower left corner: a button with WinScreen and the texts
		// "MainText" and "ContinueText".
		static GameObject ThinPanel()
		{
			GameObject go = K.Button("TutorialThinPanel", null, 0, 0, null, "", MapPage, 0.9f, 0.5f).gameObject;
			go.GetComponent<BoxCollider>().center = new Vector3(0.45f, 0.25f, 0);
			go.GetComponent<tk2dButton>().targetObject = go;
			go.AddComponent<WinScreen>().screenClickRequired = true;
			K.Text("MainText", go.transform, 0.45f, 0.33f, "");
			K.Text("ContinueText", go.transform, 0.45f, 0.07f, "");
			Layers.ChangeLayersRecursively(go.transform, LayerMask.NameToLayer("UI"));
			return go;
		}
	}
}
