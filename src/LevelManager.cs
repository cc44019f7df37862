/*
 * Runs one level from start to exit. LevelStart picks the level name from GlobalStorage, swapping
 * World 1-1 for Tutorial1 unless a flag says not to, and sets how scores show for boss, tutorial
 * or normal levels. It then either offers a tutorial replay or loads the level and starts tossing
 * after a delay. When logTosser reports completion, Tutorial1 chains into W1L1, the boss level
 * hands off to bossController, and other levels show goal fanfare and the summary. The summary's
 * buttons slide it away and lead home or to the next level.
 */
using UnityEngine;
using System.Collections;

public class LevelManager : MonoBehaviour {
	/// <summary>
	/// Static, so it keeps its value across scene loads; when true, the next World 1-1 start keeps
	/// its own level instead of Tutorial1, and LevelStart then clears it.
	/// </summary>
	public static bool retryOnTutorialLevel = false;
	
	public LogTosser logTosser;
	public ScoreSystem scoreSystem;
	public LevelSummary levelSummary;
	public GoalSystemDisplay goalSystemDisplay;
	
	/// <summary>
	/// Its prefix selects the path: "W4L1" is the boss level, "Tutorial..." a tutorial, other
	/// "W..." names world levels.
	/// </summary>
	public string levelXMLName;
	
	public GameObject finalBossGroup;
	public BossController bossController;
	
	public WeatherManager weatherManager;
	
	public Renderer loadingPlane;
	public Renderer backgroundRenderer;
	public Renderer backgroundOpaqueRenderer;
	public BackgroundSkies backgroundSkies;
	public Renderer[] stumps;
	
	public ReplayTutorialPopup replayTutorialPopup;
	
	public PlayHavenContentRequester phContent;
	
	/// <summary>
	/// Set when Tutorial1 chains into W1L1 so that LevelStart does not swap W1L1 back to Tutorial1;
	/// cleared once used.
	/// </summary>
	private bool doNotPlayAutoTutorialThisLoop = false;
	
	/// <summary>
	/// Hooks this manager to completion events: logTosser ending a level, which summary button
	/// closed it, and the end of goal fanfare.
	/// </summary>
	void Start(){
		logTosser.LevelComplete += LevelComplete;
		levelSummary.LevelSummaryComplete += LevelSummaryComplete;
		levelSummary.LevelSummaryCompleteRetry += LevelSummaryCompleteRetry;
		levelSummary.LevelSummaryCompleteNext += LevelSummaryCompleteNext;
		goalSystemDisplay.GoalFanfareComplete += GoalFanfareComplete;
	}
	
	public void Init(){
		logTosser.isFirstLevelTutorialReplay = false;
		LevelStart(0.2f);
	}
	
	
	/// <summary>
	/// StopAllCoroutines cancels this object's pending delayed toss start, background fade or popup
	/// wait so none fires into the retried level.
	/// </summary>
	public void RestartLevel(){
		scoreSystem.ClearScore();
		StopAllCoroutines();
		logTosser.Retry();
		
		// Kill all the effects if there are any
		VisualMessageManager.Instance.RemoveAllEffects();
	}
	
	void LevelStart(float waitTimeToFirstToss){
		scoreSystem.ClearScore();
		
		//check if nextLevelXMLName is set
		if(GlobalStorage.Instance.nextLevelXMLName != string.Empty){
			levelXMLName = GlobalStorage.Instance.nextLevelXMLName;
			if(GlobalStorage.Instance.ActiveLevelDetailsObject != null){
				if(GlobalStorage.Instance.ActiveLevelDetailsObject.WorldLevel == new WorldLevel(1, 1)){
					if(!doNotPlayAutoTutorialThisLoop && !retryOnTutorialLevel){
						levelXMLName = "Tutorial1";
					}
					
					doNotPlayAutoTutorialThisLoop = false;
					retryOnTutorialLevel = false;
				}
			}
			else if(levelXMLName.StartsWith("W")){
				// Builds details from the name with fixed text fields and no weather, so later
				// steps have a WorldLevel.
				GlobalStorage.Instance.ActiveLevelDetailsObject = new LevelDetailsObject(new WorldLevel(GlobalStorage.Instance.nextLevelXMLName), "Test", "Test", null, 0, "AnimalName", WeatherManager.WeatherType.None, false);
			}
		}
		
		//if ActiveLevelDetailsObject is null and the loaded level starts with W
		if(GlobalStorage.Instance.ActiveLevelDetailsObject == null && levelXMLName.StartsWith("W")){
			// Looks up the real details from world and level numbers parsed out of the name.
			int worldNum = LevelDetailsObject.GetWorldNumFromXMLName(levelXMLName);
			int levelNum = LevelDetailsObject.GetLevelNumFromXMLName(levelXMLName);
			WorldDetailsObject wObj = WorldsDetailsManager.GetWorldDetailsObj(worldNum);
			GlobalStorage.Instance.ActiveLevelDetailsObject = wObj.GetLevelDetailsObj(levelNum);
		}
		
		InteractionController.singleton.perfectCutCameraEnabled = true;
		
		// ADJUST SCORE SYSTEM HERE
		if(levelXMLName == "W4L1"){
			// The boss level shows score read-only, disables the score system and hides perfect
			// score, but keeps the pause button visible.
			LoadBossBattle();
			scoreSystem.SetIsDisplayMode(true);
			scoreSystem.pauseBtnRenderer.enabled = true;
			scoreSystem.enabled = false;
			scoreSystem.perfectScore.SetActive(false);
		}
		else if(levelXMLName.StartsWith("Tutorial")){
			//hide the background
			StartCoroutine(WaitAndFadeBackground());
			
			//don't show score if tutorial
			scoreSystem.SetIsDisplayMode(true);
		}
		else{
			scoreSystem.SetIsDisplayMode(false);
		}
		
		// An already completed tutorial asks whether to replay instead of loading at once; the
		// popup answer continues the flow.
		if(levelXMLName.StartsWith("Tutorial") && GlobalStorage.Instance.ActiveLevelDetailsObject != null && GlobalStorage.Instance.ActiveLevelDetailsObject.IsLevelCompleted()){
			StartCoroutine(WaitAndShowReplayTutorial(0.45f));
		}
		else{
			InitLevelLoad(waitTimeToFirstToss);
		}
		
	}
	
	/// <summary>
	/// Loads level data, telling logTosser whether it was completed before, and reports a level
	/// start only when details exist.
	/// </summary>
	void InitLevelLoad(float waitTimeToFirstToss){
		bool hasBeenCompleted = false;
		
		if(GlobalStorage.Instance.ActiveLevelDetailsObject != null){
			weatherManager.ActiveWeather(GlobalStorage.Instance.ActiveLevelDetailsObject.WeatherType);
			
			hasBeenCompleted = GlobalStorage.Instance.ActiveLevelDetailsObject.IsLevelCompleted();
		}
		logTosser.LoadLevel(levelXMLName, hasBeenCompleted);
	
		StartCoroutine(WaitAndStartTossing(waitTimeToFirstToss));
		
		// A level without details (a tutorial started directly) reports no start.
		if(GlobalStorage.Instance.ActiveLevelDetailsObject != null){
			ResearchManager.Instance.GameLevelStart(GlobalStorage.Instance.ActiveLevelDetailsObject.WorldLevel);
		}
	}
	
	IEnumerator WaitAndShowReplayTutorial(float waitTime){
		yield return new WaitForSeconds(waitTime);
		
		replayTutorialPopup.Open();
		replayTutorialPopup.ReplayTutorialEvent += ReplayTutorialPopupResult;
	}
	
	
	/// <summary>
	/// Declining runs LevelComplete, which for Tutorial1 names moves straight on to W1L1.
	/// </summary>
	void ReplayTutorialPopupResult(bool replay){
		if(replay){
			InitLevelLoad(0.4f);
			logTosser.isFirstLevelTutorialReplay = true;
		}
		else{
			LevelComplete();
		}
	}
	
	//just a bit of wait to make sure the scaling and animation is done in the tutorial1L1 before fading out
	IEnumerator WaitAndFadeBackground(){
		yield return new WaitForSeconds(0.4f);
		// Darkens sky, background and stumps over 0.16 s, ignoring time scale; with the sky
		// renderer off only the opaque background is tinted.
		Color backgroundFadeColor = new Color(0.1f, 0.1f, 0.1f, 1);
		if(backgroundSkies.renderer.enabled){
			backgroundSkies.TweenColor(backgroundFadeColor);
			backgroundSkies.enableLumberTimeFlash = false;
			iTween.ColorTo(backgroundRenderer.gameObject, iTween.Hash("color", backgroundFadeColor, "time", 0.16f, "ignoretimescale", true, "includechildren", false));
			
			Color stumpColor = new Color(0.2157f, 0.2157f, 0.2157f, 1);
			foreach(Renderer stump in stumps){
				iTween.ColorTo(stump.gameObject, iTween.Hash("color", stumpColor, "time", 0.16f, "ignoretimescale", true, "includechildren", false));
			}
		}
		else{
			iTween.ColorTo(backgroundOpaqueRenderer.gameObject, iTween.Hash("color", backgroundFadeColor, "time", 0.16f, "ignoretimescale", true, "includechildren", false));
		}
	}
	
	//bossing
	void LoadBossBattle(){
		// Creates the boss from its Resources prefab and gives it the log container before Init.
		GameObject bc = (GameObject)Instantiate(Resources.Load("BossController"));
		bossController = bc.GetComponent<BossController>();
		bossController.logsContainer = logTosser.logsContainer;
		bossController.Init();
	}
	
	IEnumerator WaitAndStartTossing(float waitTime){
		yield return new WaitForSeconds(waitTime);
		logTosser.InitLogTossing();
	}
	
	
	void LevelComplete(){
		// Any name starting with Tutorial1 restores background colors and sky flash, then starts
		// W1L1 with doNotPlayAutoTutorialThisLoop set so it is not replaced by the tutorial again.
		if(levelXMLName.StartsWith("Tutorial1")){
			if(backgroundSkies.renderer.enabled){
				backgroundSkies.enableLumberTimeFlash = true;
				backgroundSkies.StopSkyLightning();
				iTween.ColorTo(backgroundRenderer.gameObject, iTween.Hash("color", backgroundSkies.normalColor, "time", 0.16f, 
						"ignoretimescale", true, "includechildren", false));
				
				Color stumpColor = Color.white;
				foreach(Renderer stump in stumps){
					iTween.ColorTo(stump.gameObject, iTween.Hash("color", stumpColor, "time", 0.16f, "ignoretimescale", true, "includechildren", false));
				}
			}
			else{
				iTween.ColorTo(backgroundOpaqueRenderer.gameObject, iTween.Hash("color", backgroundSkies.normalColor, "time", 0.16f, "ignoretimescale", true, "includechildren", false));
			}
			
			
			levelXMLName = "W1L1";
			GlobalStorage.Instance.nextLevelXMLName = levelXMLName;
			doNotPlayAutoTutorialThisLoop = true;
			LevelStart(0.4f);
		}
		else if(levelXMLName == "W4L1"){
			bossController.LevelComplete();
		}
		else{
			// Plays the last entry of logMarkedSounds as the completion sound.
			AudioManager.Singleton.Play(Sounds.Singleton.logMarkedSounds[Sounds.Singleton.logMarkedSounds.Length-1]);
			ShowLevelSummary();
		}
	}
	
	void ShowLevelSummary(){
		// Shows the score read-only and disables input. If a goal was completed, fanfare plays
		// first and GoalFanfareComplete opens the summary afterward.
		scoreSystem.SetIsDisplayMode(true);
		InteractionController.singleton.IsDisabled = true;
		
		if(GoalManager.Instance.IsAnActiveGoalCompleted()){
			goalSystemDisplay.ShowGoalFanfare();
		}
		else{
			//display button
			goalSystemDisplay.ShowButton();
			
			//show levelsummary
			CompleteShowLevelSummary();
		}
	}
	
	void CompleteShowLevelSummary(){
		// Active details can be null here for a tutorial started without details.
		levelSummary.Show(GlobalStorage.Instance.ActiveLevelDetailsObject, scoreSystem.TotalScore);
	}
	
	void GoalFanfareComplete(){
		CompleteShowLevelSummary();
	}
	
	void LevelSummaryComplete(){
		// Continue: slides the summary to (6, 0, 0) over 0.35 s, shows the loading plane, then
		// leaves for home base after the same 0.35 s.
		Hashtable args = new Hashtable();
		args.Add("time", 0.35f);
		args.Add("position", new Vector3(6, 0, 0));
		
		iTween.MoveTo(levelSummary.gameObject, args);
		AudioManager.Singleton.Play(Sounds.Singleton.mapCloseSwoosh);
		loadingPlane.enabled = true;
		StartCoroutine(GoToHomeBase(0.35f));
	}
	
	void LevelSummaryCompleteRetry(){
		// Retry only slides the summary away and shows the loading plane; it starts no load
		// itself.
		Hashtable args = new Hashtable();
		args.Add("time", 0.35f);
		args.Add("position", new Vector3(6, 0, 0));
		
		iTween.MoveTo(levelSummary.gameObject, args);
		AudioManager.Singleton.Play(Sounds.Singleton.mapCloseSwoosh);
		loadingPlane.enabled = true;
	}
	
	void LevelSummaryCompleteNext(){
		Hashtable args = new Hashtable();
		args.Add("time", 0.35f);
		args.Add("position", new Vector3(6, 0, 0));
		
		iTween.MoveTo(levelSummary.gameObject, args);
		AudioManager.Singleton.Play(Sounds.Singleton.mapCloseSwoosh);
		loadingPlane.enabled = true;
		StartCoroutine(DoNext(0.35f));
	}
	
	IEnumerator GoToHomeBase(float waitTime){
		yield return new WaitForSeconds(waitTime);
		// A positive WatchStoryboardOnContinue plays that storyboard first and stores HomeBase as
		// the scene to load after it.
		if(levelSummary.WatchStoryboardOnContinue > 0){
			GlobalStorage.Instance.AfterStoryboardSceneType = LoaderIntermediate.LoadSceneTypes.HomeBase;
			Utilities.LoadCustomSceneType(LoaderIntermediate.StoryboardNumToStoryboardLoadSceneType(levelSummary.WatchStoryboardOnContinue));
		}
		else{
			Utilities.LoadCustomSceneType(LoaderIntermediate.LoadSceneTypes.HomeBase);
		}
	}

	public IEnumerator DoRetry(float waitTime){
		yield return new WaitForSeconds(waitTime);
		// Reloads the whole GameScene rather than restarting in place.
		Application.LoadLevel("GameScene");
	}
	
	IEnumerator DoNext(float waitTime){
		yield return new WaitForSeconds(waitTime);
		// Needs non-null active details; moves them to the level after the current WorldLevel
		// before InteractionController loads it.
		GlobalStorage.Instance.ActiveLevelDetailsObject = WorldsDetailsManager.GetLevelDetailsObj(WorldsDetailsManager.GetNextLevel(GlobalStorage.Instance.ActiveLevelDetailsObject.WorldLevel));
		
		InteractionController.singleton.LoadNewLevel();
	}
	
	/// <summary>
	/// Loads the given scene type after a fixed 0.4 s.
	/// </summary>
	IEnumerator WaitAndLoadCustomScene(LoaderIntermediate.LoadSceneTypes loadSceneType){
		yield return new WaitForSeconds(0.4f);
		Utilities.LoadCustomSceneType(loadSceneType);
	}
	
}
