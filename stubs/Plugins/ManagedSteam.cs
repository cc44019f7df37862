// Stand-in for the ManagedSteam wrapper of the Steam client (no Steam here): the local Steam user, leaderboards and achievements kept for this run, results delivered by Update on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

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
		void Update();
		void Shutdown();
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

	/// <summary>
	/// The client for one run: the computer's user is signed in; boards keep each user's best score
	/// (higher is better, the one order the game asks for); calls answer on the first Update of a later frame.
	/// </summary>
	public sealed class Steam : ISteam, IStats, IFriends, IUser
	{
		/// <summary>
		/// The local user's id is fixed at 1 in this stub, unlike Steam, which gives the signed-in
		/// account's id.
		/// </summary>
		readonly SteamTypes.SteamID me = new SteamTypes.SteamID { id = 1 };
		/// <summary>
		/// The name shown for that user is the operating system's user name here, not the persona
		/// name set in Steam.
		/// </summary>
		readonly string myName = Environment.UserName;
		readonly uint appId;
		/// <summary>
		/// Boards and their scores live only in memory for this run, unlike Steam, which keeps them
		/// on its servers across runs.
		/// </summary>
		readonly List<string> boardNames = new List<string>();
		readonly List<Dictionary<ulong, int>> boards = new List<Dictionary<ulong, int>>();
		readonly List<SteamTypes.LeaderboardEntry[]> downloads = new List<SteamTypes.LeaderboardEntry[]>();
		readonly HashSet<string> achieved = new HashSet<string>(), unstored = new HashSet<string>();
		readonly List<(float time, Action answer)> pending = new List<(float, Action)>();

		// The app id comes from steam_appid.txt in the working folder, as the Steam API reads it outside the Steam client.
		Steam()
		{
			uint.TryParse(File.Exists("steam_appid.txt") ? File.ReadAllText("steam_appid.txt").Trim() : "", out appId);
		}

		public static ISteam Initialize() { return new Steam(); }

		/// <summary>How many of the next board finds answer with an IO failure (a test's lost connection).</summary>
		public int FailingFinds;

		public IStats Stats { get { return this; } }
		public IFriends Friends { get { return this; } }
		public IUser User { get { return this; } }
		public SteamTypes.AppID AppID { get { return new SteamTypes.AppID { AsUInt32 = appId }; } }

		/// <summary>Runs the callbacks of calls made on earlier frames.</summary>
		public void Update()
		{
			float now = Time.realtimeSinceStartup;
			List<(float time, Action answer)> due = pending.FindAll(p => p.time < now);
			pending.RemoveAll(p => p.time < now);
			foreach (var p in due)
				p.answer();
		}

		public void Shutdown() { pending.Clear(); }

		void Later(Action answer) { pending.Add((Time.realtimeSinceStartup, answer)); }

		public event ResultEvent<CallbackStructures.LeaderboardFindResult> LeaderboardFindResult;
		public event ResultEvent<CallbackStructures.LeaderboardScoresDownloaded> LeaderboardScoresDownloaded;
		public event ResultEvent<CallbackStructures.LeaderboardScoreUploaded> LeaderboardScoreUploaded;
		public event CallbackEvent<CallbackStructures.UserAchievementStored> UserAchievementStored;

		/// <summary>
		/// The sort and display arguments are ignored: every board here ranks higher scores first,
		/// where Steam uses what the board's creation asked.
		/// </summary>
		public void FindOrCreateLeaderboard(string name, SteamTypes.LeaderboardSortMethod sort, SteamTypes.LeaderboardDisplayType display)
		{
			if (!boardNames.Contains(name))
			{
				boardNames.Add(name);
				boards.Add(new Dictionary<ulong, int>());
			}
			var result = new CallbackStructures.LeaderboardFindResult { Leaderboard = new SteamTypes.LeaderboardHandle { handle = (ulong)boardNames.IndexOf(name) + 1 } };
			bool ioFailure = FailingFinds > 0;
			if (ioFailure)
				FailingFinds--;
			Later(() => LeaderboardFindResult?.Invoke(result, ioFailure));
		}

		Dictionary<ulong, int> Board(SteamTypes.LeaderboardHandle board)
		{
			return board.handle >= 1 && board.handle <= (ulong)boards.Count ? boards[(int)board.handle - 1] : null;
		}

		// KeepBest: the score replaces the user's entry only when it is higher.
		public void UploadLeaderboardScore(SteamTypes.LeaderboardHandle board, SteamTypes.LeaderboardUploadScoreMethod method, int score, int[] details)
		{
			// The method and details arguments are ignored, so no detail values are kept for
			// GetDownloadedLeaderboardEntry to return.
			Dictionary<ulong, int> b = Board(board);
			if (b != null && (!b.TryGetValue(me.id, out int old) || score > old))
				b[me.id] = score;
			if (b != null)
				Debug.Log("Steam: " + boardNames[(int)board.handle - 1] + " uploaded " + score + " (best " + b[me.id] + ")");
			var result = new CallbackStructures.LeaderboardScoreUploaded { Success = (byte)(b != null ? 1 : 0), Leaderboard = board };
			Later(() => LeaderboardScoreUploaded?.Invoke(result, false));
		}

		// GlobalAroundUser: the entries from rangeStart to rangeEnd places around the user's own; none when the user has no entry.
		public void DownloadLeaderboardEntries(SteamTypes.LeaderboardHandle board, SteamTypes.LeaderboardDataRequest request, int rangeStart, int rangeEnd)
		{
			Dictionary<ulong, int> b = Board(board) ?? new Dictionary<ulong, int>();
			List<KeyValuePair<ulong, int>> sorted = new List<KeyValuePair<ulong, int>>(b);
			sorted.Sort((x, y) => y.Value != x.Value ? y.Value.CompareTo(x.Value) : x.Key.CompareTo(y.Key));
			List<SteamTypes.LeaderboardEntry> rows = new List<SteamTypes.LeaderboardEntry>();
			int mine = sorted.FindIndex(p => p.Key == me.id);
			if (mine >= 0)
				for (int i = Math.Max(0, mine + rangeStart); i <= Math.Min(sorted.Count - 1, mine + rangeEnd); i++)
					rows.Add(new SteamTypes.LeaderboardEntry { User = new SteamTypes.SteamID { id = sorted[i].Key }, Score = sorted[i].Value, Rank = i + 1 });
			downloads.Add(rows.ToArray());
			var result = new CallbackStructures.LeaderboardScoresDownloaded { Leaderboard = board, Entries = new SteamTypes.LeaderboardEntries { handle = (ulong)downloads.Count }, EntryCount = rows.Count };
			Later(() => LeaderboardScoresDownloaded?.Invoke(result, false));
		}

		public bool GetDownloadedLeaderboardEntry(SteamTypes.LeaderboardEntries entries, int index, out SteamTypes.LeaderboardEntry entry, int[] details)
		{
			entry = default(SteamTypes.LeaderboardEntry);
			if (entries.handle < 1 || entries.handle > (ulong)downloads.Count)
				return false;
			SteamTypes.LeaderboardEntry[] rows = downloads[(int)entries.handle - 1];
			if (index < 0 || index >= rows.Length)
				return false;
			entry = rows[index];
			return true;
		}

		// An achievement is unlocked once; StoreStats sends what was newly set and tells of each one stored.
		public bool SetAchievement(string name)
		{
			// Any name is accepted and true is returned here, while Steam returns false for a name
			// the app does not define.
			if (!achieved.Contains(name))
				unstored.Add(name);
			return true;
		}

		public bool StoreStats()
		{
			foreach (string name in unstored)
			{
				achieved.Add(name);
				Debug.Log("Steam: achievement " + name + " unlocked");
				var stored = new CallbackStructures.UserAchievementStored { GameID = new SteamTypes.GameID { AsUInt32 = appId }, Name = name };
				Later(() => UserAchievementStored?.Invoke(stored));
			}
			unstored.Clear();
			return true;
		}

		public string GetFriendPersonaName(SteamTypes.SteamID user) { return user.id == me.id ? myName : ""; }

		public SteamTypes.SteamID GetSteamID() { return me; }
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
	public struct SteamID { internal ulong id; }
	public struct LeaderboardEntries { internal ulong handle; }

	public struct LeaderboardEntry
	{
		public SteamID User;
		public int Score, Rank;
	}

	public struct LeaderboardHandle
	{
		internal ulong handle;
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
