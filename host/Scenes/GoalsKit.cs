using UnityEngine;
using K = Host.SceneKit;

namespace Host
{
	/// <summary>
	/// The goal objects HomeBase and GameScene share: the goal display (banner, three cards, its own fade plane,
	/// the "GoalButton") with the goal sounds, and GameScene's goal-achieved banner. The cards slide between local
	/// x -5 and 0 (GoalItem), off and on a camera that sees 2 units high, the scale HomeBase and GameScene are built at.
	/// </summary>
	static class GoalsKit
	{
		/// <summary>
		/// The display, active at load (its Start sets Instance and deals the goals, then hides it). The button
		/// answers on the map page (2) when parent lies under "HomebaseContainer", else on the level summary (1).
		/// </summary>
		public static GoalSystemDisplay Build(Transform parent)
		{
			GoalSounds sounds = K.Add<GoalSounds>("GoalSounds", parent, 0, 0);
			sounds.slam = K.Asset<AudioClip>("Audio/goal_slam");
			sounds.swoosh = K.Asset<AudioClip>("Audio/goal_swoosh");
			sounds.jackYes = new AudioClip[] { K.Asset<AudioClip>("Audio/jack_yes") };

			GoalSystemDisplay display = K.Add<GoalSystemDisplay>("GoalSystemDisplay", parent, 0, 0, -7);
			Transform d = display.transform;
			bool homeBase = false;
			for (Transform t = parent; t != null; t = t.parent)
				homeBase |= t.name == "HomebaseContainer";
			display.goalButton = K.Button("GoalButton", d, -1.1f, -0.8f, display.gameObject, "GoalButton", homeBase ? 2 : 1, 0.3f, 0.2f);

			display.goalSystemBase = K.Obj("GoalSystemBase", d, 0, 0);
			Transform b = display.goalSystemBase.transform;
			display.fadePlane = K.Plane("GoalFadePlane", b, 0, 0, 1).gameObject.AddComponent<GoalFadePlane>();
			display.fadePlane.transform.localScale = new Vector3(6, 4, 1);
			display.goalBanner = K.Plane("GoalBanner", b, 0, 0.85f, -0.1f).gameObject;
			display.goalItems = new GoalItem[3];
			for (int i = 0; i < 3; i++)
				display.goalItems[i] = Card("Goal" + (i + 1), b, 0.4f - 0.5f * i);
			return display;
		}

		static GoalItem Card(string name, Transform parent, float y)
		{
			GoalItem card = K.Add<GoalItem>(name, parent, 0, y);
			Transform c = card.transform;
			card.goalText = K.Text("GoalText", c, -0.2f, 0.05f, "");
			card.rewardText = K.Text("RewardText", c, 0.8f, 0, "");
			card.toGoParent = K.Obj("ToGo", c, 0.5f, -0.15f);
			card.toGoText = K.Text("ToGoText", card.toGoParent.transform, 0, 0, "");
			card.checkmark = K.Plane("Checkmark", c, -0.9f, 0, -0.05f).gameObject;
			card.checkmark.SetActive(false);
			card.psLeaves = K.Obj("Leaves", c, 0, 0).AddComponent<ParticleEmitter>();
			card.nubsParent = K.Obj("Nubs", c, 0, 0, 0.02f);
			for (int i = 0; i < 7; i++)	// SetupNubs shows 6 or 7 of them
				K.Plane("Nub" + (i + 1), card.nubsParent.transform, -0.9f + 0.3f * i, 0.2f).gameObject.AddComponent<GoalNub>();
			return card;
		}

		/// <summary>GameScene's banner that drops in when a goal completes during play and rises out after 2 s.</summary>
		public static GoalAchievedPopup BuildPopup(Transform parent)
		{
			GoalAchievedPopup popup = K.Add<GoalAchievedPopup>("GoalAchievedPopup", parent, 0, 0, -8);
			popup.yPosVisible = 0.8f;
			popup.yPosInvisible = 1.3f;
			popup.goalName = K.Text("GoalName", popup.transform, 0, 0, "");
			return popup;
		}
	}
}
