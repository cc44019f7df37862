// Stand-in for the Reign plug-in's Scoreloop score service (no service here): the device's player signs in, boards keep this run's scores, achievements record what was reported; answers come on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Reign
{
	public delegate void AuthenticateCallbackMethod(bool succeeded);
	public delegate void RequestAchievementsCallbackMethod(Achievement[] achievements, bool succeeded);
	public delegate void ReportScoreCallbackMethod(bool succeeded);
	public delegate void RequestScoresCallbackMethod(LeaderboardScore[] scores, bool succeeded);
	public delegate void ReportAchievementCallbackMethod(bool succeeded);

	public class LeaderboardDesc
	{
		public string ID;
		public int BB10_Scoreloop_Mode;
	}

	public class AchievementDesc
	{
		public string ID, BB10_Scoreloop_ID, BB10_Scoreloop_DescOverride;
	}

	public class ScoreDesc
	{
		public LeaderboardDesc[] BB10_Scoreloop_LeaderboardDescs;
		public AchievementDesc[] BB10_Scoreoid_AchievementDescs;
		public string BB10_Scoreloop_ID, BB10_Scoreloop_Secret, BB10_Scoreloop_Currency;
	}

	public class Achievement
	{
		public string ID, Name, Desc;
		public bool IsAchieved;
		public Texture AchievedImage, UnachievedImage;
	}

	public class LeaderboardScore
	{
		public int Score, Rank;
		public string UserName;
	}

	/// <summary>
	/// The service for one run: boards and achievements are those Init describes; the player's best
	/// score is kept per board (higher is better). Everything is forgotten when the run ends.
	/// </summary>
	public static class ScoreManager
	{
		static ScoreDesc desc;
		static readonly Dictionary<string, int> best = new Dictionary<string, int>();
		static readonly HashSet<string> achieved = new HashSet<string>();

		public static bool IsAuthenticated { get; private set; }
		/// <summary>While set, achievement requests answer failed (a test's service outage).</summary>
		public static bool AchievementRequestsFail;
		public static string UserID { get; private set; }

		public static void Init(ScoreDesc scoreDesc) { desc = scoreDesc; }

		// Signing in needs Init's description of the game.
		public static void Authenticate(AuthenticateCallbackMethod callback)
		{
			ReignServices.Later(() =>
			{
				IsAuthenticated = desc != null;
				UserID = IsAuthenticated ? Environment.UserName : null;
				Debug.Log("Scoreloop: " + (IsAuthenticated ? UserID + " signed in" : "sign-in failed (not initialised)"));
				callback?.Invoke(IsAuthenticated);
			});
		}

		public static void RequestAchievements(RequestAchievementsCallbackMethod callback)
		{
			ReignServices.Later(() =>
			{
				Achievement[] list = null;
				if (IsAuthenticated && !AchievementRequestsFail)
					list = Array.ConvertAll(desc.BB10_Scoreoid_AchievementDescs ?? new AchievementDesc[0], d => new Achievement
						{ ID = d.ID, Name = d.ID, Desc = d.BB10_Scoreloop_DescOverride, IsAchieved = achieved.Contains(d.ID) });
				callback?.Invoke(list, list != null);
			});
		}

		static bool KnownBoard(string id)
		{
			return IsAuthenticated && Array.Exists(desc.BB10_Scoreloop_LeaderboardDescs ?? new LeaderboardDesc[0], d => d.ID == id);
		}

		public static void ReportScore(string leaderboardID, int score, ReportScoreCallbackMethod callback)
		{
			ReignServices.Later(() =>
			{
				bool ok = KnownBoard(leaderboardID);
				if (ok)
				{
					if (!best.TryGetValue(leaderboardID, out int old) || score > old)
						best[leaderboardID] = score;
					Debug.Log("Scoreloop: " + leaderboardID + " score " + score + " (best " + best[leaderboardID] + ")");
				}
				callback?.Invoke(ok);
			});
		}

		// The board's entries in rank order from offset, at most range of them; this run's only player is the signed-in one.
		public static void RequestScores(string leaderboardID, int offset, int range, RequestScoresCallbackMethod callback)
		{
			ReignServices.Later(() =>
			{
				bool ok = KnownBoard(leaderboardID);
				List<LeaderboardScore> rows = new List<LeaderboardScore>();
				if (ok && best.TryGetValue(leaderboardID, out int score))
					rows.Add(new LeaderboardScore { Score = score, Rank = 1, UserName = UserID });
				rows = rows.GetRange(Math.Min(offset, rows.Count), Math.Max(0, Math.Min(range, rows.Count - offset)));
				callback?.Invoke(ok ? rows.ToArray() : null, ok);
			});
		}

		public static void ReportAchievement(string achievementID, ReportAchievementCallbackMethod callback)
		{
			ReignServices.Later(() =>
			{
				bool ok = IsAuthenticated && Array.Exists(desc.BB10_Scoreoid_AchievementDescs ?? new AchievementDesc[0], d => d.ID == achievementID);
				if (ok && achieved.Add(achievementID))
					Debug.Log("Scoreloop: achievement " + achievementID + " unlocked");
				callback?.Invoke(ok);
			});
		}

		internal static void SignOut()
		{
			desc = null;
			IsAuthenticated = AchievementRequestsFail = false;
			UserID = null;
			best.Clear();
			achieved.Clear();
		}
	}

	/// <summary>Reign's kept object: it answers requests made on earlier frames, and its end ends the service's run.</summary>
	class ReignServices : MonoBehaviour
	{
		static ReignServices instance;
		static readonly List<(float time, Action answer)> pending = new List<(float, Action)>();

		internal static void Later(Action answer)
		{
			if (instance == null)
			{
				GameObject go = new GameObject("_ReignServices");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<ReignServices>();
			}
			pending.Add((Time.realtimeSinceStartup, answer));
		}

		void Update()
		{
			float now = Time.realtimeSinceStartup;
			List<(float time, Action answer)> due = pending.FindAll(p => p.time < now);
			pending.RemoveAll(p => p.time < now);
			foreach (var p in due)
				p.answer();
		}

		void OnDestroy()
		{
			pending.Clear();
			ScoreManager.SignOut();
		}
	}
}
