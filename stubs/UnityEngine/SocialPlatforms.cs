// Stand-in for UnityEngine.SocialPlatforms (the platform sign-in service is not rebuilt): the types MASScoreManager uses; the local user is never signed in.
using System;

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

	// A user who is not signed in: sign-in fails.
	class LocalUser : ILocalUser
	{
		public string userName { get { return ""; } }
		public string id { get { return ""; } }
		public bool authenticated { get { return false; } }
		public void Authenticate(Action<bool> callback) { callback(false); }
	}

	class Score : IScore
	{
		public string userID { get; set; }
		public int rank { get; set; }
		public long value { get; set; }
	}

	// A board that cannot be loaded: it holds no scores and the player has no rank.
	class Leaderboard : ILeaderboard
	{
		public string id { get; set; }
		public Range range { get; set; }
		public IScore localUserScore { get; } = new Score { userID = "" };
		public IScore[] scores { get; } = new IScore[0];
		public void LoadScores(Action<bool> callback) { callback(false); }
	}
}
