// Stand-in for UnityEngine.SocialPlatforms (the platform's sign-in service is not rebuilt): the types MASScoreManager uses and a service for one run that answers on a later frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
	public enum TimeScope { Today, Week, AllTime }

	public struct Range
	{
		public int from;
		public int count;

		public Range(int fromValue, int valueCount) { from = fromValue; count = valueCount; }
	}

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface IScore
	{
		string userID { get; }
		int rank { get; }
		long value { get; }
	}

	public interface ILeaderboard
	{
		string id { get; set; }
		Range range { get; set; }
		IScore localUserScore { get; }
		IScore[] scores { get; }
		void LoadScores(Action<bool> callback);
	}

	// The device's player; signing in succeeds on a later frame.
	class LocalUser : ILocalUser
	{
		public string userName { get { return authenticated ? Environment.UserName : ""; } }
		public string id { get { return authenticated ? "G:" + Environment.UserName : ""; } }
		public bool authenticated { get { return SocialService.signedIn; } }

		public void Authenticate(Action<bool> callback)
		{
			SocialService.Later(() =>
			{
				SocialService.signedIn = true;
				Debug.Log("Game Center: " + userName + " signed in");
				callback(true);
			});
		}
	}

	class Score : IScore
	{
		public string userID { get; set; }
		public int rank { get; set; }
		public long value { get; set; }
	}

	// A board: loading fills the scores ranked range.from to range.from + range.count - 1 and the player's own score.
	class Leaderboard : ILeaderboard
	{
		public string id { get; set; }
		public Range range { get; set; }
		public IScore localUserScore { get; private set; } = new Score { userID = "" };
		public IScore[] scores { get; private set; } = new IScore[0];

		public void LoadScores(Action<bool> callback)
		{
			SocialService.Later(() =>
			{
				if (!SocialService.signedIn)
				{
					callback(false);
					return;
				}
				List<Score> ranked = SocialService.Ranked(id);
				localUserScore = ranked.Find(s => s.userID == Social.localUser.id) ?? new Score { userID = Social.localUser.id };
				scores = ranked.FindAll(s => s.rank >= range.from && s.rank < range.from + range.count).ToArray();
				callback(true);
			});
		}
	}

	/// <summary>
	/// The service for one run: the best score per board and the progress per achievement of the signed-in
	/// player (higher is better). Its kept object answers calls made on earlier frames; its end ends the run.
	/// </summary>
	class SocialService : MonoBehaviour
	{
		internal static bool signedIn, completionBanner;
		internal static readonly Dictionary<string, long> best = new Dictionary<string, long>();
		internal static readonly Dictionary<string, double> progress = new Dictionary<string, double>();
		static SocialService instance;
		static readonly List<(float time, Action answer)> pending = new List<(float, Action)>();

		internal static void Later(Action answer)
		{
			if (instance == null)
			{
				GameObject go = new GameObject("_GameCenter");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<SocialService>();
			}
			pending.Add((Time.realtimeSinceStartup, answer));
		}

		internal static List<Score> Ranked(string board)
		{
			List<Score> ranked = new List<Score>();
			if (best.TryGetValue(board, out long value))
				ranked.Add(new Score { userID = Social.localUser.id, value = value, rank = 1 });
			return ranked;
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
			signedIn = completionBanner = Social.reportsFail = false;
			best.Clear();
			progress.Clear();
		}
	}
}
