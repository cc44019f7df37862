// Stand-in for the ManagedSteam wrapper's types; there is no Steam client, so nothing implements them (Steamworks.SteamInterface stays null).
namespace ManagedSteam
{
	public delegate void ResultEvent<T>(T value, bool ioFailure);
	public delegate void CallbackEvent<T>(T value);

	public interface ISteam
	{
		IStats Stats { get; }
		IFriends Friends { get; }
		IUser User { get; }
		SteamTypes.AppID AppID { get; }
	}

	public interface IStats
	{
		event ResultEvent<CallbackStructures.LeaderboardFindResult> LeaderboardFindResult;
		event ResultEvent<CallbackStructures.LeaderboardScoresDownloaded> LeaderboardScoresDownloaded;
		event ResultEvent<CallbackStructures.LeaderboardScoreUploaded> LeaderboardScoreUploaded;
		event CallbackEvent<CallbackStructures.UserAchievementStored> UserAchievementStored;
		void FindOrCreateLeaderboard(string name, SteamTypes.LeaderboardSortMethod sort, SteamTypes.LeaderboardDisplayType display);
		void UploadLeaderboardScore(SteamTypes.LeaderboardHandle board, SteamTypes.LeaderboardUploadScoreMethod method, int score, int[] details);
		void DownloadLeaderboardEntries(SteamTypes.LeaderboardHandle board, SteamTypes.LeaderboardDataRequest request, int rangeStart, int rangeEnd);
		bool GetDownloadedLeaderboardEntry(SteamTypes.LeaderboardEntries entries, int index, out SteamTypes.LeaderboardEntry entry, int[] details);
		bool SetAchievement(string name);
		bool StoreStats();
	}

	public interface IFriends
	{
		string GetFriendPersonaName(SteamTypes.SteamID user);
	}

	public interface IUser
	{
		SteamTypes.SteamID GetSteamID();
	}
}

namespace ManagedSteam.SteamTypes
{
	public enum LeaderboardSortMethod { Descending }
	public enum LeaderboardDisplayType { Numeric }
	public enum LeaderboardUploadScoreMethod { KeepBest }
	public enum LeaderboardDataRequest { GlobalAroundUser }

	public struct AppID { public uint AsUInt32; }
	public struct GameID { public uint AsUInt32; }
	public struct SteamID { }
	public struct LeaderboardEntries { }

	public struct LeaderboardEntry
	{
		public SteamID User;
		public int Score, Rank;
	}

	public struct LeaderboardHandle
	{
		ulong handle;
		public static bool operator ==(LeaderboardHandle a, LeaderboardHandle b) { return a.handle == b.handle; }
		public static bool operator !=(LeaderboardHandle a, LeaderboardHandle b) { return a.handle != b.handle; }
		public override bool Equals(object o) { return o is LeaderboardHandle h && h.handle == handle; }
		public override int GetHashCode() { return handle.GetHashCode(); }
	}
}

namespace ManagedSteam.CallbackStructures
{
	public struct LeaderboardFindResult { public SteamTypes.LeaderboardHandle Leaderboard; }

	public struct LeaderboardScoresDownloaded
	{
		public SteamTypes.LeaderboardHandle Leaderboard;
		public SteamTypes.LeaderboardEntries Entries;
		public int EntryCount;
	}

	public struct LeaderboardScoreUploaded
	{
		public byte Success;
		public SteamTypes.LeaderboardHandle Leaderboard;
	}

	public struct UserAchievementStored
	{
		public SteamTypes.GameID GameID;
		public string Name;
	}
}
