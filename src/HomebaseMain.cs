using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Jukebox))]
public class HomebaseMain : MonoBehaviour {
	
	private static HomebaseMain instance = null;
	
	public static HomebaseMain Instance
	{
		get{return instance; }
	}
	
    #region Variables

	private AsyncOperation introAnimaticLoadOp = null;
	private AsyncOperation gameSceneLoadOp = null;
	private bool isLoadComplete = false; // will be true once all the animals and assets are loaded
	
	private Vector3 backToHomeOnScreen = Vector3.zero;
	private AudioSource backgroundMusic = null;
	private AudioSource backgroundFire = null;

	public GameObject homeBaseContainer;
	public AudioListener mainAudioListener;
	public HomeBaseAccel homeBaseAccel;
	public Cabinet cabinet;
	public tk2dButton backToHome;
	private bool loadAnimatic = true;
	
	private Vector3 mapUIOnscreenPos;
	public Vector3 mapUIOffscreenPos;
	public GameObject mapUI;
	
	public Camera sceneCam;
	public GameLoadingScreen gameLoadingScreen;
	public float loadingScreenMinWait = 0.0f;
	public GoalSystemDisplay goalSystemDisplay;
	
	public GameObject winScreenPrefab;
	
	public ParticleEmitter fire;
	public ParticleEmitter fireBurst;
	public GameObject trophy;
	public GameObject pictureFrame;
	public tk2dSprite picture;
	
	[HideInInspector]
	public Shader opaqueUnlitShader;
	
	public AnimalManager animalManager;
	private Hat activeHat;
	private bool allowedHatsToLoad;
	
    #endregion Variables

    #region Startup/Music/Load/Unload

	public void Awake() 
	{
		// The first instance wins, so Instance keeps pointing at it even if another is created.
		if(instance == null) instance = this;
	
		opaqueUnlitShader = Shader.Find("Unlit/UnlitColored");
	}
	
	#region Start/Audio
	public void Start() {	
		Debug.Log( AspectRatios.GetAspectRatio() );
		
		DynamicsManager.SetHomeBaseGravity();
		
		if (Utilities.IsMobile) {
			// Counts down each mobile visit; a missing key reads as 0, so the rating alert shows
			// from the first visit and on every visit after the count reaches zero.
			int numTimesUntilShowRating = PlayerPrefs.GetInt("numTimesUntilShowRating") - 1;
			PlayerPrefs.SetInt("numTimesUntilShowRating", numTimesUntilShowRating);
			if (numTimesUntilShowRating <= 0) {
				iPhoneUtilities.Singleton.ShowAlertOfType("rate");
			}
		}
		
		// The on-screen spot is captured only once, before the button is pushed one unit right out
		// of view.
		if(backToHomeOnScreen == Vector3.zero)
			backToHomeOnScreen = backToHome.transform.position;

		// Animate the back to home button into view and accelerometer GUI off screen
		backToHome.transform.position += Vector3.right;
		mapUIOnscreenPos = mapUI.transform.position;
		mapUI.transform.position = mapUIOffscreenPos;
	
		AudioSource jackMusic = AudioManager.Singleton.GetAudioSourceByName("Jack Lumber Music");
		if(jackMusic != null)
			StartCoroutine( AudioManager.Singleton.Fade( jackMusic ) );

		backgroundMusic = AudioManager.Singleton.PlayMusic( HomeBaseSounds.Singleton.homeBaseAmbiance, 0.7f, 1f );
		backgroundFire = AudioManager.Singleton.PlayMusic( HomeBaseSounds.Singleton.homeBaseFireplace );
		
		// If the player just finished the game, show the win animation screen and, when closed, return to base as normal
		bool showWinScreen = GlobalStorage.Instance.IsFirstReturnToHomeBaseSinceCompletingTheGame;
		if( showWinScreen )
		{
			// Cleared at once so the win screen plays only on the first return.
			GlobalStorage.Instance.IsFirstReturnToHomeBaseSinceCompletingTheGame = false;
			
			// lock the UI out during the animation
			tk2dButton.currentMenuIndex = -2;
			
			GameObject winScreen = (GameObject)Instantiate( winScreenPrefab );
			winScreen.transform.localPosition = new Vector3( 0f, 0f, -3f );
			winScreen.GetComponent<WinScreen>().WinScreenCloseEvent += WinScreenCompleted;
		}
		// otherwise, just do the normal "return from level" duties
		else
		{
			ReturnFromLevel();
		}
		
		// The trophy appears once the highest completed level reaches world 4 level 1.
		trophy.renderer.enabled = (GlobalStorage.Instance.HighestLevelCompleted >= new WorldLevel(4, 1));
		
		ResearchManager.Instance.CabinEnter();
		
		// The win screen keeps the UI locked until it closes.
		if( !showWinScreen )
			StartCoroutine( BlockInput() );
	}
	
	/// <summary>
	/// Menu index -2 matches no button, so taps are ignored for 0.2 seconds before menu 1 takes
	/// input again.
	/// </summary>
	private IEnumerator BlockInput()
	{
		tk2dButton.currentMenuIndex = -2;
		yield return new WaitForSeconds( .2f );
		tk2dButton.currentMenuIndex = 1;
	}
	
	private void WinScreenCompleted()
	{
		// unlock the UI
		tk2dButton.currentMenuIndex = 1;
		
		ReturnFromLevel();
	}
	#endregion Start/Audio
	
	#region Load/Unload
	
	/// <summary>
	/// To be called after selecting a level that will load the game
	/// </summary>
	public void BeginLoadingGame() {
		isLoadComplete = false;
		GlobalStorage.Instance.ShowNewThingsInCabin = false;
		StartCoroutine( BeginInternalLoad() );
	}
	
	/// <summary>
	/// The loader coroutine has only started here, so isLoadComplete is still false and
	/// BeginNextScene does not run from this call.
	/// </summary>
	public void StartGame() {
		BeginLoadingGame();

		if (isLoadComplete) {
			BeginNextScene();
		}
		
		ResearchManager.Instance.CabinLeave();
	}
	

	/// <summary>
	/// Does the internal loading sequence to begin the game load
	/// </summary>
	private IEnumerator BeginInternalLoad()
	{
		
		// we must wait for at least one frame for the async scene to be created
		// or else the operation will get null
		loadAnimatic = (GlobalStorage.Instance.IsFirstLevelOfSession || GlobalStorage.Instance.IsUnBeatFirstLevelOfWorld());
		
		// At least one frame must pass before the async scene can be created, or the operation
		// comes back null.
		yield return null;
		
		EndMusic();
		
		FadePlane.Singleton.Alpha = 1f;
		FadePlane.Singleton.TargetAlpha = 1f;
		FadePlane.Singleton.renderer.enabled = false;
		FadePlane.Singleton.gameObject.SetActive(false);
		
		// Offset the camera for the loading screen
		float xpos = 10f;
		// Moves the camera to x = 10, where the loading screen is laid out.
		sceneCam.transform.position = new Vector3(xpos, sceneCam.transform.position.y, sceneCam.transform.position.z);
		int itemCount = gameLoadingScreen.Init();
		
		yield return null;
		yield return null;

		// Gives the loading screen half a second plus 0.175 s per item, e.g. 4 items wait 1.2 s.
		float loadWaitTime = 0.5f + itemCount * 0.175f;
		yield return StartCoroutine(Utilities.WaitForRealtime(loadWaitTime));
	
		GlobalStorage.Instance.LoadSceneMinDelay = loadingScreenMinWait;
		if (loadAnimatic) {
			Utilities.LoadCustomSceneType(LoaderIntermediate.LoadSceneTypes.AnimaticAndGame);
		} else {
			Utilities.LoadCustomSceneType(LoaderIntermediate.LoadSceneTypes.Game);
		}

	}
	
	/// <summary>
	/// Begins the game that has already been loaded
	/// </summary>
	private void BeginNextScene() {
		if (loadAnimatic)
			BeginAnimatic();
		else
			StartCoroutine(BeginGame());
	}

	/// <summary>
	/// Activates the intro animatic. The animatic calls the BeginGame()
	/// method
	/// </summary>
	private void BeginAnimatic() {
		DisableHomeBase();
		// The animatic manager will turn on the intro scene and turn on a disabled main camera
		AnimaticManager animaticMan = (AnimaticManager)FindObjectOfType(typeof(AnimaticManager));
		animaticMan.Init(true);
	}
	
	private IEnumerator BeginGame() {
		
		MainGameInitManager mainGameInitManager = (MainGameInitManager)FindObjectOfType(typeof(MainGameInitManager));
		DisableHomeBase();
		mainGameInitManager.InitMainGameSkipIntro();
		yield return null;
	}
	
	/// <summary>
	/// Disables the home base by disabling its audio listener and deleting it all together
	/// </summary>
	private void DisableHomeBase() {
		// Music is stopped before the container is destroyed and the listener disabled, so nothing
		// keeps playing through the load.
		EndMusic();
		mainAudioListener.enabled = false;
		Destroy(homeBaseContainer);
	}
	
	public void EndMusic()
	{
		// backgroundFire is nulled, so a second call throws at this line.
		backgroundMusic.Stop();
		backgroundFire.Stop();
		backgroundFire = null;
	}
	#endregion Load/Unload

    #endregion Startup/Music/Load/Unload
	
	public void UpdateCabin() {
		cabinet.UpdateCabinet();
		
		//Update picture frame
		UpdatePictureFrame();
		
		UpdateAnimalHats();
	}

    #region Helper/Test Methods

	/// <summary>
	/// Refreshes the cabin, delivers new mail and grants completion and medal achievements.
	/// </summary>
	private void ReturnFromLevel(){
		UpdateCabin();
		
		// After returning to the map if the player has unread mail, deliver it.
		if(MailManager.Instance != null && MailManager.Instance.HasNewMail){
			MailManager.Instance.AnimateReceiveMail();
		}
		
		// Check complete all levels
		LevelDetailsObject finalLevel = WorldsDetailsManager.GetLevelDetailsObj(new WorldLevel( 4, 1 ));
		if( finalLevel.IsLevelCompleted() )
			ScoreManager.Singleton.ReportAchievement( Achievement.BeatWorld4 );
		
		// Check if all medallions have been won
		LevelDetailsObject.AwardStatuses minMedalStatus = LevelDetailsObject.AwardStatuses.Plaidinum;
		
		WorldDetailsObject[] worldSummaries = WorldsDetailsManager.GetAllWorldDetailObjs();
		foreach( WorldDetailsObject currentWorldSummary in worldSummaries)
		{
			foreach( LevelDetailsObject currentLevelSummary in currentWorldSummary.LevelDetailsObjList )
			{
				if( currentLevelSummary.IsInfinite ) continue;
				
				LevelDetailsObject.AwardStatuses currentMedalStatus = currentLevelSummary.AwardStatus;
				
				if( currentMedalStatus < minMedalStatus )
					minMedalStatus = currentMedalStatus;
				
				// no need to continue through levels if we've found one without a bronze, so break to outer loop
				if( minMedalStatus == LevelDetailsObject.AwardStatuses.None ) break;
			}
			
			// no need to continue through remaining worlds if we've found one level without a bronze
			if( minMedalStatus == LevelDetailsObject.AwardStatuses.None ) break;
		}

		// These checks are cumulative, so a minimum of Gold reports Bronze, Silver and Gold.
		if( minMedalStatus >= LevelDetailsObject.AwardStatuses.Bronze )
			ScoreManager.Singleton.ReportAchievement( Achievement.BronzeAll );
		if( minMedalStatus >= LevelDetailsObject.AwardStatuses.Silver )
			ScoreManager.Singleton.ReportAchievement( Achievement.SilverAll );
		if( minMedalStatus >= LevelDetailsObject.AwardStatuses.Gold )
			ScoreManager.Singleton.ReportAchievement( Achievement.GoldAll );
		if( minMedalStatus >= LevelDetailsObject.AwardStatuses.Plaidinum )
			ScoreManager.Singleton.ReportAchievement( Achievement.PlaidAll );
	}
	#endregion Helper/Test Methods
	
    #region Input Methods
	
	public void ButtonHit(string message) {
		if (message == "BackToHome") {
			if(StoreManager.Instance != null && StoreManager.Instance.IsOpen)
				StoreManager.Instance.Close();
			else if( Map.Instance.IsOpen )
				Map.Instance.UnZoomMap();
			else if( MailManager.Instance != null && MailManager.Instance.IsOpen )
				MailManager.Instance.Close();
		}
		else if( message == "FireplaceClicked" ) {
			// The fireplace ignores clicks while any panel covers the cabin.
			if((StoreManager.Instance != null && StoreManager.Instance.IsOpen) || Map.Instance.IsOpen || (MailManager.Instance != null && MailManager.Instance.IsOpen) )
				return;
			
			StartCoroutine (FireplaceSpark());
			
			ResearchManager.Instance.CabinClickFire();
		}
		else if( message == "PictureClicked" ) {
			TogglePictureFrame();
		}
	}

	/// <summary>
	/// Moves the UI and back button into place
	/// </summary>
	/// <param name='buttonIndex'>
	/// menu index of the back button
	/// </param>
	public void ShowBackButtonAndUI(int buttonIndex){
		iTween.MoveTo(mapUI, iTween.Hash(
			"position", mapUIOnscreenPos,
			"time", 0.35f,
			"ignoretimescale", true,
			"easetype", iTween.EaseType.easeOutQuad));

		ShowBackButton(buttonIndex);
	}

	/// <summary>
	/// Moves the UI and back button off screen
	/// </summary>
	public void HideBackButtonAndUI(){
		iTween.MoveTo(mapUI, iTween.Hash(
			"position", mapUIOffscreenPos,
			"time", 0.35f,
			"ignoretimescale", true,
			"easetype", iTween.EaseType.easeOutQuad));
		
		HideBackButton();
	}

	/// <summary>
	/// Moves the back button into place without moving the UI, exposing its frame
	/// </summary>
	public void ShowBackButton(){
		ShowBackButton(tk2dButton.currentMenuIndex);
	}
	
	/// <summary>
	/// Moves the back button into place without moving the UI, exposing its frame
	/// </summary>
	public void ShowBackButton(int buttonIndex){
		backToHome.validMenuIndex = buttonIndex;
		iTween.MoveTo(backToHome.gameObject, iTween.Hash(
			"position", backToHomeOnScreen,
			"time", 0.35f,
			"ignoretimescale", true,
			"easetype", iTween.EaseType.easeOutQuad));
	}
	
	/// <summary>
	/// Moves the back button offscreen, hiding its frame, but leaving the UI in place
	/// </summary>
	public void HideBackButton(){
			// -1 makes the back button match no menu while it slides one unit off to the right.
			backToHome.validMenuIndex = -1;
		iTween.MoveBy(backToHome.gameObject, iTween.Hash(
			"x", 1f,
			"time", 0.35f,
			"ignoretimescale", true,
			"easetype", iTween.EaseType.easeOutQuad));
	}

	/// <summary>
	/// Animates the fireplace
	/// </summary>
	private IEnumerator FireplaceSpark() {
		fireBurst.emit = true;
		// Raises the particle lifetime for a one-second burst, then sets it back to 1.5.
		fire.maxEnergy = 3;
		
		AudioManager.Singleton.Play(HomeBaseSounds.Singleton.fireWoosh);
	
		yield return new WaitForSeconds(1);
		
		fire.maxEnergy = 1.5f;
		fireBurst.emit = false;
	}

	/// <summary>
	/// Updates the picture frame.
	/// </summary>
	private void UpdatePictureFrame() {
		//Get active items in "picture" category of inventory
		//If>0, enable picture frame. Else, disable picture frame
		bool isActiveItem = false;
		InventoryGroup group = InventoryManager.Instance.GetInventoryGroupByGroupType( InventoryGroupType.Memorabilia );
				
		// The first activated memorabilia item chooses the picture; with none, the frame stays
		// hidden.
		foreach( InventoryItem item in group.Items )
		{
			if( item.Activated )
			{
				picture.spriteId = picture.GetSpriteIdByName( item.storeIcon.ToString() );
				isActiveItem = true;
				break;
			}
		}
		
		picture.renderer.enabled = isActiveItem;
	}
	
	/// <summary>
	/// Toggles the picture frame.
	/// </summary>
	private void TogglePictureFrame() {
		iTween.PunchScale(pictureFrame, iTween.Hash("amount", Vector3.one * 0.35f, "time", 0.6f));
		InventoryGroup group = InventoryManager.Instance.GetInventoryGroupByGroupType( InventoryGroupType.Memorabilia );
		List<InventoryItem> owned = new List<InventoryItem>();
		int activeIndex = 0;
		// Collects owned items in inventory order and notes where the active one sits; with none
		// active, activeIndex stays 0.
		for(int i = 0; i < group.Items.Count; i ++) {
			InventoryItem inventoryItem = group.Items[i];
			if( inventoryItem.Quantity >= 1 ) {
				if( inventoryItem.Activated )
				{
					//track current photo index
					activeIndex = owned.Count;
				}
				
				owned.Add( inventoryItem );
			}
		}
		
		// With zero or one owned picture there is nothing to cycle to, so no sound plays either.
		if( owned.Count > 1 ) {
			// Wraps from the last owned picture back to the first.
			if(activeIndex == owned.Count - 1) {
				activeIndex = 0;
			}
			else {
				activeIndex++;
			}

			InventoryItem newActiveItem = owned[ activeIndex ];
			InventoryManager.Instance.ActivateItem( newActiveItem.storeIdentifier );
			
			UpdatePictureFrame();

			AudioManager.Singleton.Play(HomeBaseSounds.Singleton.pop);
		}
	}
	
	/// <summary>
	/// Updates the animal hats.
	/// </summary>
	private void UpdateAnimalHats() {
		//Get active items in "hats" category of inventory
		//If Count > 0, check against active hat. If unequal, set animal hats
		//Else, check against none hat. If unequal, set animal hats
		
		List<InventoryItem> activeHats = InventoryManager.Instance.GetActiveInventoryItemsByGroupType(InventoryGroupType.Hats);
		Hat hatToPopulate = Hat.None;
		if(activeHats.Count > 0) {
			hatToPopulate = AnimalHat.GetHatFromInventoryType(activeHats[0].storeIdentifier);
		}
		// allowedHatsToLoad is false on the first call, so the first update only records the
		// active hat without resetting the animals.
		if(allowedHatsToLoad && activeHat != hatToPopulate) {
			animalManager.SetAnimalHats(hatToPopulate);
		}
		activeHat = hatToPopulate;
		allowedHatsToLoad = true;
	}
    #endregion Input Methods
}
