/*
 * Sends level scores and achievements to Steam and reads leaderboards back, building on the queues
 * kept by ScoreManager (unreportedScores, unreportedAchievements and the netReporting flags).
 * Leaderboard calls need a handle, so uploads and downloads wait in scoreReports and scoreRequests
 * while SteamFindLeaderboard looks boards up one at a time through leaderboardRequests and
 * currentRequest. When the find callback caches a handle in boards, the waiting work for that
 * board is sent and the next lookup starts. The upload and achievement callbacks remove entries
 * from the base queues, and the download callback builds ScoreboardEntry lists for waiting
 * callers. Without a Steam interface, steamEnabled is false: the overrides stop after the base
 * call, and leaderboard requests are answered with null.
 */
using System.Collections;
using System.Collections.Generic;

public class SteamScoreManager : ScoreManager
{
    //---Steam Api Interface
    private ManagedSteam.IStats steamStats = null;

    //---Steam Leaderboard Management
    private Dictionary<string, ManagedSteam.SteamTypes.LeaderboardHandle> boards;

    //---Steam Score Reporting
    private List<SteamLeaderboardRequest> leaderboardRequests;

    //---Steam Score Reporting
    private SteamLeaderboardRequest currentRequest;

    //---Steam Score Reporting
    private List<SteamScoreReport> scoreReports;

    //---Steam Score Requests
    private List<SteamScoreRequest> scoreRequests;

    /// <summary>
    /// Cleared whenever Start, OnEnable or OnDisable finds no Steam interface; nothing here sets it
    /// back to true.
    /// </summary>
    private bool steamEnabled = true;

    #region Unity Functions

    void Start()
    {
        if (Steamworks.SteamInterface == null)
        {
            steamEnabled = false;
        }
        else
            this.steamStats = Steamworks.SteamInterface.Stats;

        //--First-Time Interface Initialization
        this.boards = new Dictionary<string, ManagedSteam.SteamTypes.LeaderboardHandle>();
        // The report and lookup paths use these lists, so they rely on Start having run.
        this.leaderboardRequests = new List<SteamLeaderboardRequest>();
        this.currentRequest = null;
        this.scoreReports = new List<SteamScoreReport>();
        this.scoreRequests = new List<SteamScoreRequest>();
    }

    void OnEnable()
    {
        if (Steamworks.SteamInterface == null)
        {
            steamEnabled = false;
        }

        if (!steamEnabled)
            return;

        ManagedSteam.IStats stats = Steamworks.SteamInterface.Stats;
        // The four callbacks added here are removed again in OnDisable, so a disabled manager gets
        // no Steam results.
        stats.LeaderboardFindResult += this.OnLeaderboardFindResult;
        stats.LeaderboardScoresDownloaded += this.OnLeaderboardScoresDownloaded;
        stats.LeaderboardScoreUploaded += this.OnLeaderboardScoresUploaded;
        stats.UserAchievementStored += this.OnUserAchievementStored;
    }

    void OnDisable()
    {
        if (Steamworks.SteamInterface == null)
        {
            steamEnabled = false;
        }

        if (!steamEnabled)
            return;

        ManagedSteam.IStats stats = Steamworks.SteamInterface.Stats;
        stats.LeaderboardFindResult -= this.OnLeaderboardFindResult;
        stats.LeaderboardScoresDownloaded -= this.OnLeaderboardScoresDownloaded;
        stats.LeaderboardScoreUploaded -= this.OnLeaderboardScoresUploaded;
        stats.UserAchievementStored -= this.OnUserAchievementStored;
    }

    #endregion

    protected override void Login()
    {
        StartCoroutine(this.SteamLogin());
    }

    private IEnumerator SteamLogin()
    {
        yield break;
    }

    public override void ReportLevelScore(WorldLevel level, int score)
    {
        //--Add score to queues
        base.ReportLevelScore(level, score);

        // Steam sending starts only after the base call has run.
        if (!steamEnabled)
            return;

        //--Deal with Network queue
        StartCoroutine(this.QueueScoresToSteam());
    }

    private IEnumerator QueueScoresToSteam()
    {
        // Only one pass runs at a time; a call during a pass returns at once.
        if (this.netReportingScores)
            yield break;
        this.netReportingScores = true;

        yield return StartCoroutine(Utilities.WaitForRealtime(0.25f));

        //--Iterate key dictionary list
        List<string> leaderboards = new List<string>(this.unreportedScores.Keys);
        foreach (string leaderboardId in leaderboards)
        {
            // The upload callback may have removed the key since the copy.
            if (this.unreportedScores.ContainsKey(leaderboardId))
            {
                int score = (int)unreportedScores[leaderboardId];
                // Zero scores are dropped instead of sent.
                if (score == 0)
                    unreportedScores.Remove(leaderboardId);
                else
                {
                    //--Queue score message.
                    SteamScoreReport scoreReport = new SteamScoreReport();
                    scoreReport.leaderboardId = leaderboardId;
                    scoreReport.score = score;
                    this.scoreReports.Add(scoreReport);

                    //--Send score to leaderboard.
                    this.SteamFindLeaderboard(leaderboardId);

                    //--Delay iterator
                    if (leaderboardId != leaderboards[leaderboards.Count - 1])
                        yield return StartCoroutine(Utilities.WaitForRealtime(0.1f));
                }
            }
        }

        // GetLeaderboardInternal waits for this flag to clear.
        this.netReportingScores = false;
    }

    public override void GetLeaderboard(WorldLevel level, System.Action<List<ScoreboardEntry>, bool> onComplete)
    {
        base.GetLeaderboard(level, onComplete);
        
        if(!steamEnabled)
        {
            // Without Steam, the caller gets a null list with true.
            if (onComplete != null)
                onComplete(null, true);
            return;
        }

        StartCoroutine(GetLeaderboardInternal(level, onComplete));
    }

    private IEnumerator GetLeaderboardInternal(WorldLevel level, System.Action<List<ScoreboardEntry>, bool> onComplete)
    {

        // Waits out a running score pass so this request is queued after that pass's reports; once
        // the handle is ready, SteamFindLeaderboard sends uploads before downloads.
        while (netReportingScores)
            yield return null;

        string leaderboardId = level.ToLeaderboardId();

        SteamScoreRequest scoreRequest = new SteamScoreRequest();
        scoreRequest.leaderboardId = leaderboardId;
        scoreRequest.callbackScores = onComplete;
        scoreRequests.Add(scoreRequest);

        SteamFindLeaderboard(leaderboardId);

        yield break;
    }

    /// <summary>
    /// Finds a board handle if it is not cached yet. Once cached, it uploads all queued reports for
    /// that board and starts a download for each of its pending requests.
    /// </summary>
    private void SteamFindLeaderboard(string leaderboardId)
    {
        //--PRECONDITIONS
        //First, we should check if the leaderboard exists already, and avoid requesting it if it does as we should just store it in memory.
        if(!boards.ContainsKey(leaderboardId))
        {
            // Each board id is queued for lookup once, however many reports or requests ask for
            // it.
            bool requestsExists = false;
            foreach(SteamLeaderboardRequest request in leaderboardRequests)
            {
                if (request.leaderboardId == leaderboardId)
                {
                    requestsExists = true;
                    break;
                }
            }

            if(!requestsExists)
            {
                SteamLeaderboardRequest boardRequest = new SteamLeaderboardRequest(leaderboardId);
                leaderboardRequests.Add(boardRequest);
            }

            // Only one lookup runs at a time, marked by currentRequest. The head of the queue is
            // sent, which may be a different board: with A in flight, a call for B only appends B.
            if(currentRequest == null)
            {
                currentRequest = leaderboardRequests[0];
                // steamStats is set only if the interface existed in Start.
                steamStats.FindOrCreateLeaderboard(currentRequest.leaderboardId, currentRequest.sort, currentRequest.display);
            }
        }
        else
        {
            //--If we already have the leaderboard, we can post any scores
            for(int i = scoreReports.Count - 1; i >= 0; i--)
            {
                SteamScoreReport report = scoreReports[i];
                if (report.leaderboardId == leaderboardId)
                {
                    int[] scoreDetails = new int[1];
                    // KeepBest leaves the stored score in place when it is better than the one
                    // sent.
                    steamStats.UploadLeaderboardScore(boards[leaderboardId], ManagedSteam.SteamTypes.LeaderboardUploadScoreMethod.KeepBest, report.score, scoreDetails);
                    scoreReports.RemoveAt(i);
                }
            }

            // One download starts for each waiting request for this board, and each download
            // answers one of them.
            for (int i = scoreRequests.Count - 1; i >= 0; i--)
            {
                SteamScoreRequest scoreRequest = scoreRequests[i];
                if (scoreRequest.leaderboardId == leaderboardId)
                {
                    // Asks for the entries from one rank above the user to one rank below, so at
                    // most three entries come back.
                    steamStats.DownloadLeaderboardEntries(boards[leaderboardId], ManagedSteam.SteamTypes.LeaderboardDataRequest.GlobalAroundUser, -1, 1);
                }
            }
        }
    }

    private string GetLeaderboardIdFromHandle(ManagedSteam.SteamTypes.LeaderboardHandle handle)
    {
        string retVal = null;

        // A linear search of the cached handles; it returns null if the handle is not cached.
        foreach(string key in boards.Keys)
        {
            if (boards[key] == handle)
            {
                retVal = key;
                break;
            }
        }

        return retVal;
    }

    public override void ReportAchievement(Achievement achievement, float percentComplete)
    {
        //--Add achievement message to queue
        base.ReportAchievement(achievement, percentComplete);

        if (!steamEnabled)
            return;

        //--Deal with queue
        StartCoroutine(this.ReportAchievementsToSteam());
    }

    private IEnumerator ReportAchievementsToSteam()
    {
        // The same one-pass-at-a-time guard as for scores.
        if (this.netReportingAchievements)
            yield break;
        this.netReportingAchievements = true;

        //--Throttle response somewhat
        yield return StartCoroutine(Utilities.WaitForRealtime(0.25f));

        //--Iterate key dictionary list
        List<Achievement> achievements = new List<Achievement>(this.unreportedAchievements.Keys);
        foreach (Achievement achievement in achievements)
        {
            if (unreportedAchievements.ContainsKey(achievement))
            {
                float percentComplete = unreportedAchievements[achievement];
                // Only entries at 100 or more are sent; lower progress stays queued.
                if (percentComplete >= 100.0f)
                {
                    //--Send achievement posted
                    steamStats.SetAchievement(achievement.ToString());

                    //--Partial Response throttling
                    if (achievement != achievements[achievements.Count - 1])
                        yield return StartCoroutine(Utilities.WaitForRealtime(0.1f));
                }
            }
        }

        // StoreStats runs once per pass, even when no achievement was set.
        steamStats.StoreStats();

        this.netReportingAchievements = false;
    }

    //---Steam Callbacks

    private void OnLeaderboardFindResult(ManagedSteam.CallbackStructures.LeaderboardFindResult value, bool ioFailure)
    {
        // On an IO failure only currentRequest is cleared; the request stays at the head of the
        // queue, so the next lookup starts it again.
        if(!ioFailure)
        {
            // Only the head of the queue is ever sent, so the result belongs to it.
            SteamLeaderboardRequest request = leaderboardRequests[0];
            leaderboardRequests.RemoveAt(0);
            // currentRequest is cleared before the calls below, so the restart can send the next
            // lookup.
            currentRequest = null;

            boards[request.leaderboardId] = value.Leaderboard;

            //--Post queued scores and request queued downloads for this leaderboard
            SteamFindLeaderboard(request.leaderboardId);

            //--restart queue
            if (leaderboardRequests.Count > 0)
                SteamFindLeaderboard(leaderboardRequests[0].leaderboardId);
        }
        else
            currentRequest = null;
    }

    private void OnLeaderboardScoresDownloaded(ManagedSteam.CallbackStructures.LeaderboardScoresDownloaded value, bool ioFailure)
    {
        // On an IO failure nothing is answered; the request stays queued and its callback is not
        // called.
        if(!ioFailure)
        {
            List<ScoreboardEntry> entries = new List<ScoreboardEntry>();
            string leaderboardId = GetLeaderboardIdFromHandle(value.Leaderboard);

            int[] entryDetails = new int[1];

            // Entries that cannot be read are skipped.
            for (int i = 0; i < value.EntryCount; i++)
            {
                ManagedSteam.SteamTypes.LeaderboardEntry lEntry;
                if (steamStats.GetDownloadedLeaderboardEntry(value.Entries, i, out lEntry, entryDetails))
                {
                    ScoreboardEntry sEntry = new ScoreboardEntry();
                    sEntry.score = lEntry.Score;
                    sEntry.rank = lEntry.Rank;
                    sEntry.name = Steamworks.SteamInterface.Friends.GetFriendPersonaName(lEntry.User);

                    entries.Add(sEntry);
                }
            }

            // Only one request is answered per download, matching the download per request started
            // in SteamFindLeaderboard.
            for (int i = scoreRequests.Count - 1; i >= 0; i--)
            {
                SteamScoreRequest scoreRequest = scoreRequests[i];
                if (scoreRequest.leaderboardId == leaderboardId)
                {
                    if (scoreRequest.callbackScores != null)
                        scoreRequest.callbackScores(entries, false);
                    scoreRequests.RemoveAt(i);
                    break;
                }
            }
        }
    }

    private void OnLeaderboardScoresUploaded(ManagedSteam.CallbackStructures.LeaderboardScoreUploaded value, bool ioFailure)
    {
        // The low bit of Success marks a stored upload. On success, every board key with this
        // handle leaves unreportedScores; on failure, the score stays queued for a later pass.
        if((value.Success & 0x01) == 1)
        {
            //--Find leaderboard id
            List<string> boardIds = new List<string>(boards.Keys);
            foreach(string boardId in boardIds)
            {
                if (boards[boardId] == value.Leaderboard)
                    unreportedScores.Remove(boardId);
            }
        }
    }

    private void OnUserAchievementStored(ManagedSteam.CallbackStructures.UserAchievementStored value)
    {
        // Called for every store callback, before the app check.
        NetworkSucceeded();

        // Callbacks for other app ids are ignored.
        if (value.GameID.AsUInt32 == Steamworks.SteamInterface.AppID.AsUInt32)
        {
            string name = value.Name;
            // A name with no matching Achievement member makes Enum.Parse throw.
            Achievement unreported = (Achievement)System.Enum.Parse(typeof(Achievement), name, true);
            if (unreportedAchievements.ContainsKey(unreported))
            {
                unreportedAchievements.Remove(unreported);
            }
        }
    }

    /// <summary>
    /// An upload waiting for its board's handle.
    /// </summary>
    private class SteamScoreReport
    {
        public string leaderboardId;
        public int score;
    }

    /// <summary>
    /// A download waiting for its board's handle, with the caller's callback.
    /// </summary>
    private class SteamScoreRequest
    {
        public string leaderboardId;
        public System.Action<List<ScoreboardEntry>, bool> callbackScores;
    }

    /// <summary>
    /// Each lookup uses descending, numeric settings, so higher scores rank first on a board
    /// created by the lookup.
    /// </summary>
    private class SteamLeaderboardRequest
    {
        public string leaderboardId;
        public ManagedSteam.SteamTypes.LeaderboardSortMethod sort;
        public ManagedSteam.SteamTypes.LeaderboardDisplayType display;

        public SteamLeaderboardRequest(string id)
        {
            this.leaderboardId = id;
            this.sort = ManagedSteam.SteamTypes.LeaderboardSortMethod.Descending;
            this.display = ManagedSteam.SteamTypes.LeaderboardDisplayType.Numeric;
        }
    }
}
