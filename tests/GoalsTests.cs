using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using Xunit;

public class GoalsTests
{
	static void WaitFor(HostSession host, Func<bool> done, string what) { Session.WaitFor(host, done, what, 30); }

	// Cuts the next n logs of the level, one at a time at the top of its flight, with a swipe down through it.
	static void CutLogs(HostSession host, int n)
	{
		for (int i = 0; i < n; i++)
		{
			TossableItem log = null;
			WaitFor(host, () => (log = UnityEngine.Object.FindObjectsOfType(typeof(TossableItem)).Cast<TossableItem>()
				.FirstOrDefault(l => !l.IsComplete && !l.IsFailure && Mathf.Abs(l.rigidbody.velocity.y) < 1.5f)) != null, "a log at the top");
			Vector3 a = Camera.main.WorldToScreenPoint(log.transform.position + Vector3.up * 0.55f);
			Vector3 b = Camera.main.WorldToScreenPoint(log.transform.position - Vector3.up * 0.55f);
			host.Run(string.Format(CultureInfo.InvariantCulture, "swipe {0:0} {1:0} {2:0} {3:0}", a.x, a.y, b.x, b.y));
			WaitFor(host, () => log == null || log.IsComplete, "the cut");
		}
	}

	// W1L1's tutorial group first (it is thrown again until cut clean): its three upright logs in one swipe across,
	// which also makes a 3x combo.
	static void CutTutorial(HostSession host)
	{
		TossableItem[] logs = null;
		WaitFor(host, () => (logs = UnityEngine.Object.FindObjectsOfType(typeof(TossableItem)).Cast<TossableItem>()
			.Where(l => Mathf.Abs(l.rigidbody.velocity.y) < 1.5f).OrderBy(l => l.transform.position.x).ToArray()).Length == 3, "the tutorial's logs at the top");
		Vector3 a = Camera.main.WorldToScreenPoint(new Vector3(logs[0].transform.position.x - 0.6f, logs[1].transform.position.y, 5));
		Vector3 b = Camera.main.WorldToScreenPoint(new Vector3(logs[2].transform.position.x + 0.6f, logs[1].transform.position.y, 5));
		host.Run(string.Format(CultureInfo.InvariantCulture, "swipe {0:0} {1:0} {2:0} {3:0}", a.x, a.y, b.x, b.y));
		WaitFor(host, () => logs.All(l => l == null || l.IsComplete), "the tutorial's cut");
	}

	[Fact]
	public void GoalButtonShowsThreeDealtGoalsUntilEscape()
	{
		// Saved progress of 1 on goal 1 (chop 2 logs) shows as "1 TO GO." on its card.
		Session.Run("HomeBase", new[] { "string\tLastLevelCompleted\tW1L1", "int\tGoalCurrentValue1\t1" }, (host, output) =>
		{
			host.Run("wait 2");
			host.Run("press map");
			host.Run("wait 1");
			host.Run("press GoalButton");
			host.Run("wait 1.5");
			GoalSystemDisplay display = GoalSystemDisplay.Instance;
			Assert.True(display.IsShowing);
			Assert.Equal(10, tk2dButton.currentMenuIndex);
			Assert.Equal("CHOP 2 LOGS IN ONE LEVEL", display.goalItems[0].goalText.text);
			Assert.Equal("1 TO GO.", display.goalItems[0].toGoText.text);
			Assert.True(display.goalItems[0].toGoParent.activeSelf && !display.goalItems[1].toGoParent.activeSelf);
			Assert.Equal("75", display.goalItems[1].rewardText.text);
			Assert.StartsWith("3|Get a 2x combo|", PlayerPrefs.GetString("GoalActive3"));

			host.Run("key Escape");
			host.Run("wait 1.5");
			Assert.False(display.IsShowing);
			Assert.False(display.goalItems[0].gameObject.activeSelf);
			Assert.Equal(2, tk2dButton.currentMenuIndex);
		});
	}

	[Fact]
	public void AGoalMetInPlayShowsItsBannerAndPaysItsReward()
	{
		Session.Run("GameScene", new string[0], (host, output) =>
		{
			CutTutorial(host);
			GoalAchievedPopup popup = (GoalAchievedPopup)UnityEngine.Object.FindObjectOfType(typeof(GoalAchievedPopup));
			WaitFor(host, () => Mathf.Abs(popup.transform.position.y - popup.yPosVisible) < 0.01f, "the goal banner");
			Assert.Equal("GET A 2X COMBO", popup.goalName.text);
			Assert.Equal(1, PlayerPrefs.GetInt("GoalComplete3"));
			Assert.Equal(75, PlayerPrefs.GetInt("LogReserve"));

			// The banner's object turned off and on while it shows: the next goal met still shows its banner.
			popup.gameObject.SetActive(false);
			popup.gameObject.SetActive(true);
			CutLogs(host, 2);
			WaitFor(host, () => popup.goalName.text == "CHOP 2 LOGS IN ONE LEVEL", "the next goal's banner");
		});
	}

	[Fact]
	public void TheFanfareChecksMetGoalsDealsNewOnesAndTapsSkipItsWaits()
	{
		Session.Run("GameScene", new string[0], (host, output) =>
		{
			// Goals 3 (a 2x combo, by the tutorial's swipe) and 1 (chop 2 logs) are met in play, goal 2 (no more than 2
			// misses) at the level's end.
			CutTutorial(host);
			CutLogs(host, 3);
			GoalSystemDisplay display = GoalSystemDisplay.Instance;
			WaitFor(host, () => display.goalItems[0].checkmark.activeInHierarchy, "the first check mark");
			float start = Time.realtimeSinceStartup;
			host.Run("tap 512 384");
			WaitFor(host, () => display.goalItems[1].checkmark.activeInHierarchy, "the second check mark");
			host.Run("tap 512 384");
			WaitFor(host, () => display.goalItems[2].checkmark.activeInHierarchy, "the third check mark");
			host.Run("tap 512 384");
			WaitFor(host, () => display.goalItems.Take(2).All(g => g.IsOnscreen) && display.goalItems[0].goalText.text == "BOTCH 2 CUTS IN ONE LEVEL", "the new goals");
			Assert.Equal("LET EVERY LOG IN A GROUP FLY BY", display.goalItems[1].goalText.text);
			Assert.StartsWith("4|", PlayerPrefs.GetString("GoalActive1"));
			host.Run("tap 512 384");
			LevelSummary summary = (LevelSummary)UnityEngine.Object.FindObjectOfType(typeof(LevelSummary));
			WaitFor(host, () => summary.transform.position == Vector3.zero, "the summary");
			// Untapped, the three check marks hold 3 s each and the new goals 5 s.
			Assert.True(Time.realtimeSinceStartup - start < 4, "fanfare took " + (Time.realtimeSinceStartup - start));
			string log = output.ToString();
			Assert.True(log.IndexOf("Research: GoalsComplete 2") < log.IndexOf("Research: GameLevelScore"), log);
		});
	}

	[Fact]
	public void WithEveryGoalCompleteGoalsCompleteIsReportedAndTheGoalsAreDealtAgain()
	{
		string goals = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "GoalsXML"));
		string[] prefs = Regex.Matches(goals, "<goal id=\"(\\d+)\"").Select(m => "int\tGoalComplete" + m.Groups[1].Value + "\t1").ToArray();
		Session.Run("HomeBase", prefs, (host, output) =>
		{
			host.Run("wait 1");
			Assert.Contains("Research: GoalsCompleteAll", output.ToString());
			Assert.Equal(100f, PlayerPrefs.GetFloat("AchievementProgressGoalsComplete"));
			Assert.Equal(0, PlayerPrefs.GetInt("GoalComplete1"));
			Assert.StartsWith("1|", PlayerPrefs.GetString("GoalActive1"));
			Assert.StartsWith("3|", PlayerPrefs.GetString("GoalActive3"));
		});
	}
}
