using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using static Session;

public class BossTests
{
	// W4L1 in GameScene, as the map starts it, on a prefs file where world 3 is done with gold on every level.
	static void PlayBoss(Action<HostSession, StringWriter> body)
	{
		string[] prefs = { "string\tLastLevelCompleted\tW3L9" };
		foreach (int w in new[] { 1, 2, 3 })
			for (int l = 1; l <= (w == 1 ? 6 : 9); l++)
				prefs = prefs.Append("int\tLevelRecordW" + w + "L" + l + "\t1000").ToArray();
		Session.Run("GameScene", prefs, (host, output) =>
		{
			Assert.True(WorldsDetailsManager.IsWorldUnlocked(4));
			GlobalStorage.Instance.ActiveLevelDetailsObject = WorldsDetailsManager.GetLevelDetailsObj(new WorldLevel(4, 1));
			body(host, output);
		}, fresh: Engine.Reset);
	}

	static TossableItem[] Flying()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(TossableItem)).Cast<TossableItem>().Where(l => !l.IsComplete && !l.IsFailure).ToArray();
	}

	// The round's n logs at the top of their flight, left to right.
	static TossableItem[] AtTop(HostSession host, int n)
	{
		Func<TossableItem[]> logs = () => Flying().Where(l => l.GetComponent<BombLog>() == null && Mathf.Abs(l.rigidbody.velocity.y) < 1.5f).ToArray();
		WaitFor(host, () => logs().Length >= n, n + " logs at the top");
		return logs().OrderBy(l => l.transform.position.x).ToArray();
	}

	static void Swipe(HostSession host, Vector3 from, Vector3 to)
	{
		Vector3 a = Camera.main.WorldToScreenPoint(from), b = Camera.main.WorldToScreenPoint(to);
		host.Run(string.Format(CultureInfo.InvariantCulture, "swipe {0:0} {1:0} {2:0} {3:0}", a.x, a.y, b.x, b.y));
	}

	// Across the upright logs from the first to the last, at the height of the first.
	static void CutAcross(HostSession host, TossableItem[] logs)
	{
		Vector3 p = logs[0].transform.position, q = logs[logs.Length - 1].transform.position;
		Swipe(host, new Vector3(p.x - 0.45f, p.y, 5), new Vector3(q.x + 0.45f, p.y, 5));
	}

	// The source the clip was last given to, until it is handed another.
	static AudioSource Playing(string clip)
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>().FirstOrDefault(s => s.clip != null && s.clip.name == clip);
	}

	[Fact]
	public void EachRoundMustBeCutCleanOrItIsUncutAndReplayed()
	{
		PlayBoss((host, output) =>
		{
			WaitFor(host, () => Playing("boss_laugh1") != null, "the first laugh");
			CutAcross(host, AtTop(host, 1));
			Assert.Equal("boss_music", GameObject.Find("BackgroundMusic").GetComponent<BackgroundMusic>().bgMusicSource.clip.name);
			Assert.Equal(new Color(0.1f, 0.1f, 0.1f, 1f), ((BackgroundSkies)UnityEngine.Object.FindObjectOfType(typeof(BackgroundSkies))).normalColor);

			// Round two: a cut through one of its two logs only; that log is uncut and falls with the other.
			WaitFor(host, () => Playing("boss_laugh2") != null, "the second laugh");
			TossableItem[] two = AtTop(host, 2);
			CutAcross(host, new[] { two[0] });
			host.Run("frames 2");
			Assert.True(two[0].tossObj.CutStatus == TossObject.CutStatuses.Success && !two[0].IsComplete && !two[0].rigidbody.isKinematic);
			WaitFor(host, () => two.All(l => l == null || !l.gameObject.activeSelf), "the round to fall");

			// The same round comes again; cut clean, the next round has four logs.
			two = AtTop(host, 2);
			Assert.Equal(2, GameObject.Find("LogsContainer").transform.childCount);
			CutAcross(host, two);
			Assert.Equal(4, AtTop(host, 4).Length);
		});
	}

	[Fact]
	public void TheLastRoundsBlastWinsTheGameAndTheCabinShowsTheWinScreen()
	{
		PlayBoss((host, output) =>
		{
			foreach (int n in new[] { 1, 2, 4, 8 })
				CutAcross(host, AtTop(host, n));
			AtTop(host, 16);
			Transform barrel = GameObject.Find("LogsContainer").GetComponentInChildren<BombLog>().transform;
			Vector3 half = new Vector3(0.4f, 0, 0);
			Swipe(host, barrel.position - half, barrel.position + half);
			WaitFor(host, () => GameObject.Find("WhiteOut").GetComponent<Renderer>().enabled, "the white-out");
			Assert.NotNull(Playing("boss_final_explosion"));

			WaitFor(host, () => Application.loadedLevelName == "Storyboard5", "the last storyboard");
			Assert.Equal(1, PlayerPrefs.GetInt("LevelRecordW4L1"));
			Assert.Equal("W4L1", PlayerPrefs.GetString("LastLevelCompleted"));
			Assert.True(GlobalStorage.Instance.IsPlaidinumEnabled && GlobalStorage.Instance.IsFirstReturnToHomeBaseSinceCompletingTheGame);
			Assert.Equal(LevelDetailsObject.AwardStatuses.Plaidinum, WorldsDetailsManager.GetLevelDetailsObj(new WorldLevel(1, 1)).AwardStatus);

			host.Run("wait 1.5");
			host.Run("tap 500 400");
			host.Run("tap 500 400");
			WaitFor(host, () => GameObject.Find("WinScreen(Clone)") != null, "the win screen");
			Assert.Equal("HomeBase", Application.loadedLevelName);
			Assert.True(GameObject.Find("Trophy").GetComponent<Renderer>().enabled);
		});
	}
}
