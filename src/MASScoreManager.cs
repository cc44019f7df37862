/*
 * Connects the shared score manager to Unity's Social API on Game Center. It logs the local player
 * in, opens the native leaderboard and achievement screens, and fetches a short slice of a
 * leaderboard with player names. It also sends queued scores and achievement progress. The network
 * work runs as coroutines that first wait for or start the login coroutine, then act only when the
 * local user is authenticated. The base class holds the unreportedScores and
 * unreportedAchievements queues and the netReporting flags; the report coroutines drain those
 * queues and check the flags so a second pass of the same kind returns at once while one is
 * running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class MASScoreManager : ScoreManager
{

	/// <summary>
	/// Set after the first pass through the login coroutine, so the default achievement banner is
	/// switched on once per instance.
	/// </summary>
	bool showBannerSetting = false;
	/// <summary>
	/// Caches profiles by user ID across leaderboard requests so names are loaded once per player.
	/// It is created at the end of the login coroutine and read inside the leaderboard callbacks.
	/// </summary>
	Dictionary< string, IUserProfile > userProfiles;
	/// <summary>
	/// Kept as a field so the LoadScores callback can read the scores of the board it just
	/// requested.
	/// </summary>
	ILeaderboard lb = null;

	public bool GameCenterPlayerAuthed
	{
		get {
			return Social.localUser.authenticated;
		}
	}

	public string GameCenterAlias
	{
		get {
			return Social.localUser.userName;
		}
	}

	public string GameCenterId
	{
		get {
			return Social.localUser.id;
		}
	}

	// Scores =============================================================================

	override protected void Login()
	{
		StartCoroutine( GameCenterLogin() );
	}

	/// <summary>
	/// Returns at once when the player is already authenticated. Otherwise it starts authentication
	/// and yields each frame until the user is authenticated or ScoreNetworkEnabled is false. The
	/// steps after the loop run whether or not the wait ended with authentication.
	/// </summary>
	IEnumerator GameCenterLogin()
	{
		Debug.Log( "ScoreManager: LOGGING IN!" );
		if ( GameCenterPlayerAuthed ) {
			yield break;
		}
		Social.localUser.Authenticate( PlayerLogin );
		while ( !GameCenterPlayerAuthed && ScoreNetworkEnabled ) {
			yield return null;
		}
		Debug.Log( "Logged in" );
		if ( !showBannerSetting ) {
			showBannerSetting = true;
			GameCenterPlatform.ShowDefaultAchievementCompletionBanner( showBannerSetting );
		}
		
		if ( userProfiles == null ) {
			userProfiles = new Dictionary< string, IUserProfile >();
		}
	}

	public override void ShowLeaderboardAllTime( WorldLevel level )
	{
		ShowLeaderboard( UnityEngine.SocialPlatforms.TimeScope.AllTime, level );
	}

	public override void ShowLeaderboardWeek( WorldLevel level )
	{
		ShowLeaderboard( UnityEngine.SocialPlatforms.TimeScope.Week, level );
	}
	
	public override void ShowLeaderboardToday( WorldLevel level )
	{
		ShowLeaderboard( UnityEngine.SocialPlatforms.TimeScope.Today, level );
	}

	/// <summary>
	/// Login starts a coroutine, so on the call that triggers it the UI opens only if the player
	/// was already authenticated.
	/// </summary>
	protected void ShowLeaderboard( UnityEngine.SocialPlatforms.TimeScope scope, WorldLevel level )
	{
		if ( !ScoreNetworkEnabled ) {
			Login();
		}
		if ( GameCenterPlayerAuthed ) {
			GameCenterPlatform.ShowLeaderboardUI( level.ToLeaderboardId(), scope );
		}
	}

	override public void ShowAchievements()
	{
		if ( !ScoreNetworkEnabled ) {
			Login();
		}
		if ( GameCenterPlayerAuthed ) {
			Social.ShowAchievementsUI();
		}
	}

	override public void GetLeaderboard( WorldLevel level, System.Action<List<ScoreboardEntry>, bool> onComplete )
	{
		base.GetLeaderboard( level, onComplete );
		StartCoroutine( GetLeaderboardInternal( level, onComplete ) );
	}

	/// <summary>
	/// Waits out any running score-report pass and logs in if needed. The caller gets (null, true)
	/// when no authenticated user results.
	/// </summary>
	IEnumerator GetLeaderboardInternal( WorldLevel level, System.Action<List<ScoreboardEntry>, bool> onComplete )
	{
		while ( netReportingScores ) {
			yield return null;
		}

		if ( !ScoreNetworkEnabled ) {
			yield return StartCoroutine( GameCenterLogin() );
		}

		if ( !GameCenterPlayerAuthed ) {
			if ( onComplete != null ) {
				onComplete( null, true );
			}
			yield break;
		}

		yield return new WaitForSeconds( 1f );

		lb = Social.CreateLeaderboard();
		lb.id = level.ToLeaderboardId();
		// Asks for three entries starting one rank above the local player, clamped to rank 1. A
		// player ranked 5 gets ranks 4 to 6; a player ranked 1 gets ranks 1 to 3.
		lb.range = new UnityEngine.SocialPlatforms.Range( Mathf.Max( 1, lb.localUserScore.rank - 1 ), 3 );
		lb.LoadScores( delegate( bool success ) {
			if ( success ) {
				NetworkSucceeded();
			}
			IScore[] scoreArray = lb.scores;
			var scores = new List<ScoreboardEntry>();
			var neededUserInfo = new List< string >();

			for ( int i=0; i!=scoreArray.Length; i++ ) {
				if ( !userProfiles.ContainsKey( scoreArray[i].userID ) ) {
					neededUserInfo.Add( scoreArray[i].userID );
				}
				ScoreboardEntry s = new ScoreboardEntry();
				s.userId = scoreArray[i].userID;
				s.rank = scoreArray[i].rank;
				s.score = (int)scoreArray[i].value;
				scores.Add( s );
			}
			// The local player's ID is always added, so LoadUsers runs whenever any score came
			// back. With no scores, the caller gets (null, true) instead.
			if ( !neededUserInfo.Contains( Social.localUser.id ) ) {
				neededUserInfo.Add( Social.localUser.id );
			}
			if ( neededUserInfo.Count > 0 && scores.Count > 0 ) {
				Social.LoadUsers( neededUserInfo.ToArray(), delegate( IUserProfile[] profiles ) {
					for ( int i=0; i!=profiles.Length; i++ ) {
						// Profiles already cached are kept; only new IDs are stored.
						if ( !userProfiles.ContainsKey( profiles[i].id ) ) {
							userProfiles[ profiles[i].id ] = profiles[i];
						}
					}
					for ( int i=0; i!=scores.Count; i++ ) {
						if ( userProfiles.ContainsKey( scores[i].userId ) ) {
							scores[i].name = userProfiles[ scores[i].userId ].userName;
						}
					}
					
					if ( scores.Count > 0 ) {
						if ( onComplete != null ) {
							onComplete( scores, false );
						}
					} else {
						if ( onComplete != null ) {
							onComplete( scores, true );
						}
					}
					return;
				});
			} else {
				if ( onComplete != null ) {
					onComplete( null, true );
				}
			}
		});
	}

	public override void ReportLevelScore( WorldLevel level, int score )
	{
		base.ReportLevelScore( level, score );
		StartCoroutine( ReportScoresToGameCenter() );
	}
	
	/// <summary>
	/// Does one reporting pass. It is skipped while another pass runs or when the queue is empty.
	/// Otherwise it sets netReportingScores, waits a quarter second of real time, logs in, and
	/// sends each queued level score.
	/// </summary>
	IEnumerator ReportScoresToGameCenter()
	{
		if ( netReportingScores ) {
			yield break;
		}
		if ( unreportedScores.Count > 0 ) {
			netReportingScores = true;
		} else {
			yield break;
		}
		
		yield return StartCoroutine( Utilities.WaitForRealtime( 0.25f ) );
		
		if ( ScoreNetworkEnabled ) {
			yield return StartCoroutine( GameCenterLogin() );
		}

		if ( GameCenterPlayerAuthed ) {
			// The keys are copied first because the success callbacks remove entries from
			// unreportedScores while this loop walks it.
			var levels = new List< string >( unreportedScores.Keys );
			foreach ( string lvl in levels ) {
				int score = (int)unreportedScores[ lvl ];
				Social.ReportScore( score, lvl, delegate( bool success ) {
					// Only a sent score leaves the queue; a failed one is sent again on the next pass.
					if ( success ) {
						NetworkSucceeded();
						unreportedScores.Remove( lvl );
					}
				});
				// Spaces the reports a tenth of a second apart in real time.
				yield return StartCoroutine( Utilities.WaitForRealtime( 0.1f ) );
			}
		}
		// The flag clears once every report has been sent, which can be before their callbacks
		// arrive.
		netReportingScores = false;
	}
	
	// Achievements ====================================================================================

	override public void ReportAchievement( Achievement achievement, float percentComplete )
	{
		base.ReportAchievement( achievement, percentComplete );
		StartCoroutine( ReportAchievementsToGameCenter() );
	}

	/// <summary>
	/// Follows the score pass, except that it starts even with an empty queue. The key check skips
	/// achievements that a finished callback already removed during the pauses.
	/// </summary>
	IEnumerator ReportAchievementsToGameCenter()
	{
		if ( netReportingAchievements ) {
			yield break;
		}
		netReportingAchievements = true;
		yield return StartCoroutine( Utilities.WaitForRealtime( 0.25f ) );
		if ( ScoreNetworkEnabled ) {
			yield return StartCoroutine( GameCenterLogin() );
		}
		if ( GameCenterPlayerAuthed ) {
			var list = new List< Achievement >( unreportedAchievements.Keys );
			foreach ( Achievement achievement in list ) {
				if ( unreportedAchievements.ContainsKey( achievement ) ) {
					float percentComplete = unreportedAchievements[ achievement ];
					// Only progress that was sent leaves the queue; a failed report is sent again on the
					// next pass.
					Social.ReportProgress( achievement.ToString(), percentComplete, delegate( bool success ) {
						if ( success ) {
							unreportedAchievements.Remove( achievement );
						}
					});
					// There is no pause after the last achievement, so the flag clears right after
					// the final report is sent.
					if ( achievement != list[list.Count-1] ) {
						yield return StartCoroutine( Utilities.WaitForRealtime( 0.1f ) );
					}
				}
			}
		}
		netReportingAchievements = false;
	}

	/// <summary>
	/// Callback for authentication. On success it also starts a score-report pass if scores were
	/// queued; on failure it passes the error to NetworkFailed.
	/// </summary>
	void PlayerLogin( bool success )
	{
		if ( success ) {
			NetworkSucceeded();
			if ( unreportedScores.Count > 0 ) {
				StartCoroutine( ReportScoresToGameCenter() );
			}
		} else {
			NetworkFailed( "PlayerLogin: Login Failed" );
		}
	}
}
