/*
 * Connects the shared score manager to the Reign plugin's BlackBerry 10 Scoreloop service and
 * draws its own achievement pop-up and paged achievement board. Init registers the leaderboards
 * and achievements with Reign and authenticates. On success it caches the achievement list that
 * later reports and lookups read. Score and achievement reports go through the base class first,
 * then reach Reign only when the user is authenticated. A completed achievement that is sent
 * successfully queues its achieved icon, which OnGUI shows one at a time, sliding in and fading
 * out. The board is filled from the static Title objects, ten rows per page, and Update eases it
 * between its shown and hidden heights.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreloopManager : ScoreManager
{
	/// <summary>
	/// Static scene objects for the board, assigned outside this class. Update does nothing while
	/// the board is null, and the background is switched directly when the board opens or closes.
	/// </summary>
	public static GameObject TitleAchievementBoard;
	public static GameObject TitleAchievementBoardBackground;
	/// <summary>
	/// Parallel arrays indexed by board row. updateAchievementDisplay writes rows 0 to 9, so each
	/// needs at least ten entries.
	/// </summary>
	public static Renderer[] TitleIcons;
	public static TextMesh[] TitleNames;
	public static TextMesh[] TitleDescs;

	/// <summary>
	/// Drawn behind each achievement pop-up icon.
	/// </summary>
	Texture BlackTexture;
	/// <summary>
	/// Static cache of the Reign achievement list. It is replaced on the first load after login and
	/// each time the board opens, and it drives the texture lookup, the already-achieved check and
	/// the board rows.
	/// </summary>
	static Reign.Achievement[] achievements;

	/// <summary>
	/// Set in Init to the instance initialised most recently.
	/// </summary>
	public static ScoreloopManager Instance{ get; private set; }

	protected override void Init()
	{
		base.Init();
		Debug.Log( "CREATING: ScoreloopManager" );
		Instance = this;
		
		BlackTexture = (Texture)Resources.Load( "BB10Achievements/BlackBerryAwardBackground" );
		
		// Registration and authentication are skipped when Reign already holds an authenticated
		// user, which also leaves the achievement cache as it was.
		if ( Reign.ScoreManager.IsAuthenticated ) {
			return;
		}
		// Each level leaderboard ID is paired with its own Scoreloop mode number; the overall
		// board carries none.
		Reign.LeaderboardDesc[] leaderboardDescs = new Reign.LeaderboardDesc[] {
			new Reign.LeaderboardDesc(){ ID = "JL1_OVERALL" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 1, ID = "JL1_W1L1" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 2, ID = "JL1_W1L2" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 3, ID = "JL1_W1L3" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 4, ID = "JL1_W1L4" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 5, ID = "JL1_W1L5" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 6, ID = "JL1_W1L6" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 7, ID = "JL1_W1L7" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 8, ID = "JL1_W2L1" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 9, ID = "JL1_W2L10" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 10, ID = "JL1_W2L2" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 11, ID = "JL1_W2L3" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 12, ID = "JL1_W2L4" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 13, ID = "JL1_W2L5" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 14, ID = "JL1_W2L6" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 15, ID = "JL1_W2L7" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 16, ID = "JL1_W2L8" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 17, ID = "JL1_W2L9" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 18, ID = "JL1_W3L1" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 19, ID = "JL1_W3L10" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 20, ID = "JL1_W3L2" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 21, ID = "JL1_W3L3" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 22, ID = "JL1_W3L4" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 23, ID = "JL1_W3L5" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 24, ID = "JL1_W3L6" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 25, ID = "JL1_W3L7" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 26, ID = "JL1_W3L8" },
			new Reign.LeaderboardDesc(){ BB10_Scoreloop_Mode = 27, ID = "JL1_W3L9" }
		};
		// Each entry is keyed by the game's enum name, which ReportAchievement and the cache
		// lookups compare against, and maps it to a Scoreloop ID and description.
		Reign.AchievementDesc[] achievementDescs = new Reign.AchievementDesc[] {
			new Reign.AchievementDesc(){ ID = Achievement.TapAnimals.ToString(), BB10_Scoreloop_ID = "tapanimals", BB10_Scoreloop_DescOverride = "Click the animals in Cabin 200 times." },
			new Reign.AchievementDesc(){ ID = Achievement.Credits.ToString(), BB10_Scoreloop_ID = "credits", BB10_Scoreloop_DescOverride = "Learn names of who made this game." },
			new Reign.AchievementDesc(){ ID = Achievement.LettersRanger.ToString(), BB10_Scoreloop_ID = "lettersranger", BB10_Scoreloop_DescOverride = "Read all letters from Ranger Bob." },
			new Reign.AchievementDesc(){ ID = Achievement.LettersJill.ToString(), BB10_Scoreloop_ID = "lettersjill", BB10_Scoreloop_DescOverride = "Read all letters from Jill Timber" },
			new Reign.AchievementDesc(){ ID = Achievement.RewatchCutscene.ToString(), BB10_Scoreloop_ID = "rewatchcutscene", BB10_Scoreloop_DescOverride = "Re-watch a cutscene." },
			new Reign.AchievementDesc(){ ID = Achievement.UseSyrup15.ToString(), BB10_Scoreloop_ID = "usesyrup15", BB10_Scoreloop_DescOverride = "Use 15 Syrups." },
			new Reign.AchievementDesc(){ ID = Achievement.UseSyrup50.ToString(), BB10_Scoreloop_ID = "usesyrup50", BB10_Scoreloop_DescOverride = "Use 50 Syrups." },
			new Reign.AchievementDesc(){ ID = Achievement.UseSyrup100.ToString(), BB10_Scoreloop_ID = "usesyrup100", BB10_Scoreloop_DescOverride = "Use 100 Syrups." },
			new Reign.AchievementDesc(){ ID = Achievement.Get1Painting.ToString(), BB10_Scoreloop_ID = "get1painting", BB10_Scoreloop_DescOverride = "Get painting for Jack's cabin." },
			new Reign.AchievementDesc(){ ID = Achievement.HitAnimals10.ToString(), BB10_Scoreloop_ID = "hitanimals10", BB10_Scoreloop_DescOverride = "Hit 10 animals." },
			new Reign.AchievementDesc(){ ID = Achievement.PlaidAll.ToString(), BB10_Scoreloop_ID = "plaidall", BB10_Scoreloop_DescOverride = "Get plaid sash for every animal." },
			new Reign.AchievementDesc(){ ID = Achievement.GoldAll.ToString(), BB10_Scoreloop_ID = "goldall", BB10_Scoreloop_DescOverride = "Get gold sash for every animal." },
			new Reign.AchievementDesc(){ ID = Achievement.SilverAll.ToString(), BB10_Scoreloop_ID = "silverall", BB10_Scoreloop_DescOverride = "Get silver sash for every animal." },
			new Reign.AchievementDesc(){ ID = Achievement.BronzeAll.ToString(), BB10_Scoreloop_ID = "bronzeall", BB10_Scoreloop_DescOverride = "Get bronze sash for every animal." },
			new Reign.AchievementDesc(){ ID = Achievement.BeatWorld1.ToString(), BB10_Scoreloop_ID = "beatworld1", BB10_Scoreloop_DescOverride = "Beat World 1" },
			new Reign.AchievementDesc(){ ID = Achievement.BeatWorld2.ToString(), BB10_Scoreloop_ID = "beatworld2", BB10_Scoreloop_DescOverride = "Beat World 2" },
			new Reign.AchievementDesc(){ ID = Achievement.BeatWorld3.ToString(), BB10_Scoreloop_ID = "beatworld3", BB10_Scoreloop_DescOverride = "Beat World 3" },
			new Reign.AchievementDesc(){ ID = Achievement.BeatWorld4.ToString(), BB10_Scoreloop_ID = "beatworld4", BB10_Scoreloop_DescOverride = "Beat World 4" },
			new Reign.AchievementDesc(){ ID = Achievement.GoalsComplete.ToString(), BB10_Scoreloop_ID = "goalscomplete", BB10_Scoreloop_DescOverride = "Finish all of your errands." },
			new Reign.AchievementDesc(){ ID = Achievement.BuyFivePictures.ToString(), BB10_Scoreloop_ID = "buyfivepictures", BB10_Scoreloop_DescOverride = "Buy five pictures." },
			new Reign.AchievementDesc(){ ID = Achievement.BuyAllBeards.ToString(), BB10_Scoreloop_ID = "buyallbeards", BB10_Scoreloop_DescOverride = "Buy all the beards." },
			new Reign.AchievementDesc(){ ID = Achievement.OwnAllSyrupsAtOnce.ToString(), BB10_Scoreloop_ID = "ownallsyrupsatonce", BB10_Scoreloop_DescOverride = "Own one of every syrup at once." },
			new Reign.AchievementDesc(){ ID = Achievement.SpendLogs5000.ToString(), BB10_Scoreloop_ID = "spendlogs5000", BB10_Scoreloop_DescOverride = "Spend 5000 Logs in store." },
			new Reign.AchievementDesc(){ ID = Achievement.SpendLogs50000.ToString(), BB10_Scoreloop_ID = "spendlogs50000", BB10_Scoreloop_DescOverride = "Spend 50000 Logs in store." },
			new Reign.AchievementDesc(){ ID = Achievement.SpendLogs100000.ToString(), BB10_Scoreloop_ID = "spendlogs100000", BB10_Scoreloop_DescOverride = "Spend 100000 Logs in store." },
			new Reign.AchievementDesc(){ ID = Achievement.BeatLevel1Beard.ToString(), BB10_Scoreloop_ID = "beatlevel1beard", BB10_Scoreloop_DescOverride = "Beat level with one beard on." },
			new Reign.AchievementDesc(){ ID = Achievement.BeatLevel3Beards.ToString(), BB10_Scoreloop_ID = "beatlevel3beards", BB10_Scoreloop_DescOverride = "Beat level with three beards on." }
		};
		var init = new Reign.ScoreDesc() {
			BB10_Scoreloop_LeaderboardDescs = leaderboardDescs,
			BB10_Scoreoid_AchievementDescs = achievementDescs,
			BB10_Scoreloop_ID = "YOUR_SCORELOOP_GAME_ID",
			BB10_Scoreloop_Secret = "YOUR_SCORELOOP_SECRET",
			BB10_Scoreloop_Currency = "AMZ"
		};
		// Registers the descriptions, then starts authentication. Its callback loads the
		// achievement cache.
		Reign.ScoreManager.Init( init );
		Reign.ScoreManager.Authenticate( new Reign.AuthenticateCallbackMethod( authenticateCallback ) );
	}

	/// <summary>
	/// Logs the outcome and, only on success, loads the achievement list into the cache; a failed
	/// login leaves the cache unset.
	/// </summary>
	void authenticateCallback( bool succeeded )
	{
		Debug.Log( "UserID: " + Reign.ScoreManager.UserID );
		Debug.Log( "IsAuthenticated: " + Reign.ScoreManager.IsAuthenticated );
		if ( succeeded ) {
			Reign.ScoreManager.RequestAchievements( firstAchievementLoad );
		}
	}

	void firstAchievementLoad( Reign.Achievement[] achievements, bool succeeded )
	{
		// Holds the cached list that the pop-up texture lookup and the already-achieved check
		// read; a failed request leaves it empty, so nothing counts as already achieved.
		ScoreloopManager.achievements = achievements ?? new Reign.Achievement[0];
	}

	// Scores ======================================================
	
	override public void ReportLevelScore( WorldLevel level, int score )
	{
		// The base class handles the score first. Reign is called only when the user is
		// authenticated, and with no completion callback, so a failed send is not retried here.
		base.ReportLevelScore( level, score );
		if ( !Reign.ScoreManager.IsAuthenticated ) {
			return;
		}
		Reign.ScoreManager.ReportScore( level.ToLeaderboardId(), score, null );
	}

	/// <summary>
	/// The base call always runs. When the user is not authenticated, the method returns without
	/// calling onComplete.
	/// </summary>
	override public void GetLeaderboard( WorldLevel level, System.Action<List<ScoreboardEntry>, bool> onComplete )
	{
		base.GetLeaderboard( level, onComplete );
		if ( !Reign.ScoreManager.IsAuthenticated ) {
			return;
		}
		// Fetches the first three entries, starting at offset 0, for this caller alone.
		Reign.ScoreManager.RequestScores( level.ToLeaderboardId(), 0, 3, delegate( Reign.LeaderboardScore[] scores, bool succeeded ) {
			GetLeaderboardCallback( scores, succeeded, onComplete );
		});
	}
	/// <summary>
	/// On success, each Reign row becomes an entry with score, rank and user name. The list goes to
	/// the caller with the error flag false, even when it is empty.
	/// </summary>
	void GetLeaderboardCallback( Reign.LeaderboardScore[] scores, bool succeeded, System.Action<List<ScoreboardEntry>, bool> onComplete )
	{
		// On failure the caller is told of the error with no entries.
		if ( !succeeded ) {
			if ( onComplete != null ) {
				onComplete( null, true );
			}
			return;
		}
		var list = new List<ScoreboardEntry>();
		int rowCount = 0;
		foreach ( Reign.LeaderboardScore score in scores ) {
			ScoreboardEntry s = new ScoreboardEntry();
			s.score = score.Score;
			s.rank = score.Rank;
			s.name = score.UserName;
			list.Add( s );
			++rowCount;
		}
		if ( onComplete != null ) {
			onComplete( list, false );
		}
	}

	/// <summary>
	/// Compares the enum name with the Reign ID ignoring case, so TapAnimals matches an ID written
	/// tapanimals. Returns null when nothing matches.
	/// </summary>
	Texture getAchievementTexture( Achievement achievement )
	{
		foreach ( Reign.Achievement reignAchievement in achievements ) {
			if ( achievement.ToString().ToLower() == reignAchievement.ID.ToLower() ) {
				return reignAchievement.AchievedImage;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Queues the icon even when the lookup returns null; OnGUI shows queued icons in order.
	/// </summary>
	void displayAchievement( Achievement achievement )
	{
		Texture texture = getAchievementTexture( achievement );
		showAchievementTextureQue.Add( texture );
	}

	/// <summary>
	/// Queue of icons waiting to be shown. The head is the one on screen and is removed when its
	/// fade ends.
	/// </summary>
	private static List<Texture> showAchievementTextureQue = new List<Texture>();
	private static bool showAchievement;
	/// <summary>
	/// Seconds left for the current pop-up, starting at 8.
	/// </summary>
	private static float showAchievementFade;
	/// <summary>
	/// Horizontal slide distance in 1280x720 units, starting at 200 and shrinking on each call.
	/// </summary>
	private static float showAchievementOffset;
	private static Texture showAchievementTexture;
	/// <summary>
	/// Runs as a small state machine. While idle, it takes the head of the queue and starts an
	/// 8-second display. While showing, it counts the time down and draws the black slot and icon
	/// in the bottom-right corner. When the time runs out, it removes the head so the next icon
	/// starts on a later call.
	/// </summary>
	private void OnGUI()
	{
		if ( showAchievement ) {
			GUI.matrix = Matrix4x4.identity;
			showAchievementFade -= Time.deltaTime;
			if ( showAchievementFade <= 0.01f ) {
				showAchievement = false;
				showAchievementTextureQue.RemoveAt(0);
				return;
			}
			// Alpha stays at 1 until the last second, then follows the remaining time: with 0.5
			// seconds left, colour and alpha are both halved.
			GUI.color = Color.white * Mathf.Max( showAchievementFade >= 1f ? 1f : showAchievementFade, 0f );
			// Scales by screen diagonal against 1280x720. At 1920x1080, scaleF is 1.5, giving a
			// 300-pixel slot and a 153-pixel icon.
			float scaleF = new Vector2( Screen.width, Screen.height ).magnitude / new Vector2( 1280f, 720f ).magnitude;

			float slotW = 200f * scaleF;
			float slotInnerW = slotW * 0.51f;
			float slotInnerOffsetX = slotInnerW * 0.5f;

			// Shrinks the slide by 5% per OnGUI call, so the pop-up moves in from the right: 200,
			// 190, 180.5 and on toward 0.
			showAchievementOffset *= 0.95f;
			float fullOffset = showAchievementOffset * scaleF;

			GUI.DrawTexture( new Rect( Screen.width - slotW + fullOffset, Screen.height - slotW, slotW, slotW ), BlackTexture );
			// The icon is centred horizontally in the slot, and its bottom edge sits 24 scaled
			// units above the screen bottom.
			GUI.DrawTexture( new Rect( Screen.width - (slotW*0.5f) - slotInnerOffsetX + fullOffset, Screen.height - slotInnerW - (24f*scaleF), slotInnerW, slotInnerW ), showAchievementTexture );
		} else {
			if ( showAchievementTextureQue.Count > 0 ) {
				showAchievementTexture = showAchievementTextureQue[0];
				showAchievementOffset = 200f;
				showAchievementFade = 8f;
				showAchievement = true;
			}
		}
	}

	// Achievement ======================================================

	override public void ReportAchievement( Achievement achievement, float percentComplete )
	{
		base.ReportAchievement( achievement, percentComplete );
		if ( !Reign.ScoreManager.IsAuthenticated ) {
			return;
		}
		// Only completions are sent; any percentage other than exactly 100 returns after the base
		// call.
		if ( percentComplete != 100.0f ) {
			return;
		}
		string name = achievement.ToString();
		// Skips achievements the cache already marks as achieved. The ID comparison here is
		// case-sensitive.
		foreach ( Reign.Achievement reportedAchievement in achievements ) {
			if ( reportedAchievement.ID == name && reportedAchievement.IsAchieved ) {
				Debug.Log( "Already has Achievement: " + reportedAchievement.ID );
				return;
			}
		}

		// Each report keeps its own achievement, so two reports in flight show their own icons.
		Reign.ScoreManager.ReportAchievement( name, delegate( bool succeeded ) {
			ReportAchievementCallback( achievement, succeeded );
		});
	}
	void ReportAchievementCallback( Achievement reportAchievement, bool succeeded )
	{
		// A failed report shows nothing and leaves the cache unchanged.
		if ( succeeded ) {
			displayAchievement( reportAchievement );
			// Marked in the cache, so a second report this session is not sent again.
			foreach ( Reign.Achievement cached in achievements ) {
				if ( cached.ID == reportAchievement.ToString() ) {
					cached.IsAchieved = true;
				}
			}
		}
	}

	/// <summary>
	/// Public so other code can open or close the board; Update reads it every frame.
	/// </summary>
	public static bool showingAchievementBoard;
	/// <summary>
	/// Current board height, eased toward its target each frame.
	/// </summary>
	static float showingAchievementBoardPos;
	
	void Update()
	{
		if ( TitleAchievementBoard == null ) {
			return;
		}
		float dest = 0f;
		if ( !showingAchievementBoard ) {
			dest = 226f;
		} else {
			dest = 92f;
		}
		// Moves a tenth of the remaining distance per frame: going from 226 to 92, the first frame
		// lands at 212.6.
		showingAchievementBoardPos += ( dest - showingAchievementBoardPos ) * 0.1f;
		Vector3 pos = TitleAchievementBoard.transform.position;
		pos.y = showingAchievementBoardPos;
		TitleAchievementBoard.transform.position = pos;
	}

	/// <summary>
	/// Index of the first achievement on the current page, a multiple of ten.
	/// </summary>
	static int achievementOffset;
	
	override public void ShowAchievements()
	{
		base.ShowAchievements();
		if ( !Reign.ScoreManager.IsAuthenticated ) {
			return;
		}
		Reign.ScoreManager.RequestAchievements( ShowAchievementsCallback );
	}
	/// <summary>
	/// On failure the board stays closed. On success, the fresh list replaces the cache and the
	/// page resets to the first. The ease starts from the board's current height so it does not
	/// jump.
	/// </summary>
	void ShowAchievementsCallback( Reign.Achievement[] achievements, bool succeeded )
	{
		if ( !succeeded ) {
			return;
		}
		ScoreloopManager.achievements = achievements;
		achievementOffset = 0;
		TitleAchievementBoardBackground.SetActive( true );
		updateAchievementDisplay();
		showingAchievementBoardPos = TitleAchievementBoard.transform.position.y;
		showingAchievementBoard = true;
	}

	/// <summary>
	/// Closes the board by letting Update ease it back to 226 and switching off its background.
	/// </summary>
	override public void HideAchievements()
	{
		base.HideAchievements();
		showingAchievementBoard = false;
		TitleAchievementBoardBackground.SetActive( false );
	}

	/// <summary>
	/// Fills ten rows starting at achievementOffset. Rows past the end are hidden and blanked;
	/// achieved items show their achieved image in white, and others show their unachieved image in
	/// light grey. With 27 achievements and offset 20, rows 0 to 6 show items 20 to 26 and rows 7
	/// to 9 are blank.
	/// </summary>
	void updateAchievementDisplay()
	{
		for ( var i=0; i!=10; i++ ) {
			if ( i + achievementOffset >= achievements.Length ) {
				TitleIcons[i].renderer.enabled = false;
				TitleNames[i].text = string.Empty;
				TitleDescs[i].text = string.Empty;
			} else {
				TitleIcons[i].renderer.enabled = true;
				int idx = i + achievementOffset;
				if ( achievements[idx].IsAchieved ) {
					TitleIcons[i].renderer.material.mainTexture = achievements[idx].AchievedImage;
					TitleNames[i].color = Color.white;
					TitleDescs[i].color = Color.white;
				} else {
					TitleIcons[i].renderer.material.mainTexture = achievements[idx].UnachievedImage;
					Color c = new Color( 0.8f, 0.8f, 0.8f, 1f );
					TitleNames[i].color = c;
					TitleDescs[i].color = c;
				}
				TitleNames[i].text = achievements[idx].Name;
				TitleDescs[i].text = achievements[idx].Desc;
			}
		}
	}

	override public void ShowNextAchievements()
	{
		base.ShowNextAchievements();
		// There is no next page when it would start at or past the end. With 20 achievements and
		// offset 10, the check 20 >= 20 keeps the board on the last full page.
		if ( achievementOffset + 10 >= achievements.Length ) {
			return;
		}
		achievementOffset += 10;
		updateAchievementDisplay();
	}
	
	override public void ShowPrevAchievements()
	{
		base.ShowPrevAchievements();
		// Steps back a page and clamps at the first, redrawing even when the board is already
		// there.
		achievementOffset -= 10;
		if ( achievementOffset < 0 ) {
			achievementOffset = 0;
		}
		updateAchievementDisplay();
	}
}
