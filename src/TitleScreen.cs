/*
 * Drives the title scene. Awake registers the first instance as the static Instance, starts the
 * score system and removes the game-center button. Start sets menu time and gravity, starts the
 * title music, reopens the cutscene list when returning from a replayed storyboard, and begins
 * idle tweens plus two delayed coroutines. Button presses arrive as strings in ButtonHit, which
 * routes each one to a private handler. Most handlers play a click, ask TitleScreenDialog to show
 * a page, set tk2dButton.currentMenuIndex to the matching Pages value and log a ResearchManager
 * event. Leaving the scene goes through Utilities.LoadCustomSceneType or Application.LoadLevel,
 * with GlobalStorage.AfterStoryboardSceneType telling a storyboard where to return.
 */
using UnityEngine;
using System;
using System.Collections;

public class TitleScreen : MonoBehaviour
{
    //Enums
    public enum Pages
    {
        /// <summary>
        /// Values run from 0 to 6 in declaration order and are cast to int for
        /// tk2dButton.currentMenuIndex, so reordering them changes which menu index each page sets.
        /// </summary>
        Main = 0,
        Settings,
        Credits,
        ResetData,
        WatchCutscenes,
        GiftApp,
        Social
    }

    //Public vars
    public GameObject optionsContainer;
    public GameObject mainButtonsContainer;
    public GameObject resetDataContainer;
    public GameObject watchCutsceneContainer;

    public GameObject[] cutsceneButtons;

    public GameObject playButton;
    public GameObject gcButton;
    public GameObject logoParent;
    public GameObject buckSignButton;

    public GameObject moreGamesGo;
    public GameObject moreGamesButtonGo;
    /// <summary>
    /// Set when the more-games panel is shown and cleared by OnApplicationPause when the app
    /// resumes.
    /// </summary>
    private bool moreGamesOpen = false;

    public GameObject backgroundPlane;

    public GameObject shelfParent;
    public GameObject shelfTab;
    public GameObject[] shelfButtons;
    /// <summary>
    /// Lets Escape close the shelf before quitting; it flips as soon as the shelf tween starts, not
    /// when the tween ends.
    /// </summary>
    private bool shelfOpen;

    /// <summary>
    /// OpenSettings reassigns this and soundButton to the PC sprites on non-mobile platforms, after
    /// which SetupColorButtons colors those sprites instead.
    /// </summary>
    public tk2dSprite musicButton;
    public tk2dSprite soundButton;

    public tk2dSprite musicButtonPC;
    public tk2dSprite soundButtonPC;

    public tk2dSprite fullscreenCheck;
    public tk2dTextMesh resolutionText;
    /// <summary>
    /// Resolution shown on the settings page and cycled by ToggleResolution; only ConfirmResolution
    /// writes it to SaveData.
    /// </summary>
    private Resolution currentResolution;
    /// <summary>
    /// Pending fullscreen choice, loaded from SaveData when settings open and applied only on
    /// confirm.
    /// </summary>
    private bool fullscreenEnabled;
    public Shader opaqueUnlitShader;

    public ParticleSystem psLogs;

    /// <summary>
    /// Cleared by the follow coroutines and set by OnApplicationPause, so it records whether a
    /// pause or resume happened during their one-second wait.
    /// </summary>
    private bool didLeaveApplication = false;

    /// <summary>
    /// These board objects are handed to ScoreloopManager's static fields before the achievement
    /// board is shown.
    /// </summary>
    public GameObject TitleAchievementBoard;
    public GameObject TitleAchievementBoardBackground;
    public Renderer[] TitleIcons;
    public TextMesh[] TitleNames;
    public TextMesh[] TitleDescs;

    //Private vars
    private static TitleScreen instance = null;

    //Public properties
    public static TitleScreen Instance
    {
        get
        {
            return instance;
        }
    }

    //Awake is called when the script instance is being loaded
    void Awake()
    {
        // Only the first instance registers, so Instance keeps pointing at it even if another
        // TitleScreen wakes later.
        if (instance == null)
        {
            instance = this;
        }

        // Looks the shader up by name at runtime, overwriting whatever was assigned in the
        // inspector.
        opaqueUnlitShader = Shader.Find("Unlit/UnlitColored");

        ScoreManager.Singleton.Begin();

        // Destroys the game-center button object on each load; Unity defers the actual destruction
        // to the end of the frame.
        Destroy(gcButton.gameObject);
    }

    //Start is called just before any of the Update methods is called the first time
    void Start()
    {
        // The more-games button stays visible only when Utilities.useDORBETOR is set.
        if (!Utilities.useDORBETOR)
        {
            moreGamesButtonGo.SetActive(false);
        }

        TimeManager.SetMenuTime();
        DynamicsManager.SetTitleScreenGravity();
        // Resets menu navigation to Pages.Main.
        tk2dButton.currentMenuIndex = 0;

        AudioManager.Singleton.StopAllMusic();
        AudioManager.Singleton.PlayMusic(TitleSounds.Singleton.titleMusic);

        // TitleScreen here means a replayed storyboard has just returned to this scene, because
        // ReplayStoryboard sets it. The flag is put back to HomeBase so that a later storyboard
        // from a normal start returns to the home base, and the cutscene list is reopened.
        if (GlobalStorage.Instance.AfterStoryboardSceneType == LoaderIntermediate.LoadSceneTypes.TitleScreen)
        {
            GlobalStorage.Instance.AfterStoryboardSceneType = LoaderIntermediate.LoadSceneTypes.HomeBase;
            OpenCutscenes();
        }

        AnimateAllTheThings();

        // Both coroutines run on this component, so they stop if it is disabled or the scene
        // unloads first.
        StartCoroutine(PlayJackLumberVODelayed());
        StartCoroutine(ForceReportSteamAchievements());
    }

    void Update()
    {
        // Escape unwinds one layer per press. An open dialog closes first, then an open shelf, and
        // only with neither open does the application quit.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (TitleScreenDialog.Instance.IsOpen)
            {
                CloseDialog();
            }
            else if (shelfOpen)
            {
                CloseShelf();
            }
            else
            {
                Application.Quit();
            }
        }
    }

    private IEnumerator PlayJackLumberVODelayed()
    {
        // WaitForSeconds counts scaled time, so this delay depends on the time scale set by
        // TimeManager.SetMenuTime.
        yield return new WaitForSeconds(0.5f);
        AudioManager.Singleton.Play(TitleSounds.Singleton.jackLumberVO);
    }

    /// <summary>
    /// Starts looping ping-pong tweens that ignore time scale. The play button, shelf tab and
    /// game-center button get a small rotation, each shelf button and the sign button get larger
    /// ones, and the logo gets a vertical bob.
    /// </summary>
    private void AnimateAllTheThings()
    {
        // Only "amount" changes between the RotateBy calls below; time, loop type, ease and
        // time-scale handling stay the same for all of them.
        Hashtable parameters = new Hashtable();
        parameters.Add("amount", Vector3.forward * -0.003f);
        parameters.Add("looptype", iTween.LoopType.pingPong);
        parameters.Add("time", 0.5f);
        parameters.Add("ignoretimescale", true);
        parameters.Add("easetype", iTween.EaseType.easeInOutQuad);

        iTween.RotateBy(playButton, parameters);
        iTween.RotateBy(shelfTab, parameters);
        // Guarded because Awake has already called Destroy on this object.
        if (gcButton != null)
        {
            iTween.RotateBy(gcButton, parameters);
        }
        parameters["amount"] = Vector3.forward * -0.02f;
        foreach (GameObject shelfButton in shelfButtons)
        {
            iTween.RotateBy(shelfButton, parameters);
        }
        parameters["amount"] = Vector3.forward * -0.025f;
        iTween.RotateBy(buckSignButton, parameters);

        // The logo uses its own table with a sine ease, moving 0.15 units up and back rather than
        // rotating.
        Hashtable logoParameters = new Hashtable();
        logoParameters.Add("amount", Vector3.up * 0.15f);
        logoParameters.Add("looptype", iTween.LoopType.pingPong);
        logoParameters.Add("time", 0.5f);
        logoParameters.Add("ignoretimescale", true);
        logoParameters.Add("easetype", iTween.EaseType.easeInOutSine);
        iTween.MoveBy(logoParent, logoParameters);
    }

    //Handle button commands
    public void ButtonHit(string msg)
    {
        // Unknown strings match no case and do nothing. Commands that open new views (Start,
        // GameCenter, OpenShelf, OpenSocial, MoreGames) are ignored while
        // ScoreloopManager.showingAchievementBoard is true.
        switch (msg)
        {
            //Main title page - start game, exit game
            case ("Start"):
                if (!ScoreloopManager.showingAchievementBoard)
                {
                    StartGame();
                }
                break;
            case ("Exit"):
                Application.Quit();
                break;
            case ("GameCenter"):
                if (!ScoreloopManager.showingAchievementBoard)
                {
                    // The scene's board objects are stored on ScoreloopManager before
                    // ShowAchievements runs.
                    ScoreloopManager.TitleAchievementBoard = TitleAchievementBoard;
                    ScoreloopManager.TitleAchievementBoardBackground = TitleAchievementBoardBackground;
                    ScoreloopManager.TitleIcons = TitleIcons;
                    ScoreloopManager.TitleNames = TitleNames;
                    ScoreloopManager.TitleDescs = TitleDescs;

                    ScoreManager.Singleton.ShowAchievements();
                }
                break;
            case ("CloseAchievementWindow"):
                ScoreManager.Singleton.HideAchievements();
                break;
            case ("NextAchievements"):
                ScoreManager.Singleton.ShowNextAchievements();
                break;
            case ("PrevAchievements"):
                ScoreManager.Singleton.ShowPrevAchievements();
                break;
            case ("OpenSettings"):
                OpenSettings();
                break;
            case ("OpenCutscenes"):
                OpenCutscenes();
                break;
            case ("OpenGift"):
                OpenGift();
                break;
            case ("OpenCredits"):
                OpenCredits();
                break;
            //Close dialog panel
            case ("CloseDialog"):
                CloseDialog();
                break;
            //Turn music/sound off and on
            case ("ToggleMusic"):
                ToggleMusic();
                break;
            case ("ToggleSound"):
                ToggleSound();
                break;
            //Open/close shelf which holds options, btg, etc.
            case ("OpenShelf"):
                if (!ScoreloopManager.showingAchievementBoard)
                {
                    OpenShelf();
                }
                break;
            case ("CloseShelf"):
                CloseShelf();
                break;
            //Toggle resolutino and confirm for PC
            case ("ToggleResolution"):
                ToggleResolution();
                break;
            case ("ToggleFullscreen"):
                ToggleFullscreen();
                break;
            case ("ConfirmResolution"):
                ConfirmResolution();
                break;
            //Confirm/reject for reset game data
            case ("OpenResetData"):
                OpenResetData();
                break;
            case ("CloseResetData"):
                CloseResetData();
                break;
            case ("ConfirmResetGameData"):
                ResetGameData();
                break;
            case ("DoGiftApp"):
                DoGiftApp();
                break;
            case ("DeclineGiftApp"):
                DeclineGiftApp();
                break;
            //Links to facebook, twitter, and more games
            case ("OpenSocial"):
                if (!ScoreloopManager.showingAchievementBoard)
                {
                    OpenSocial();
                }
                break;
            case ("FollowFacebook"):
                FollowFacebook();
                break;
            case ("FollowTwitter"):
                FollowTwitter();
                break;
            case ("MoreGames"):
                if (!ScoreloopManager.showingAchievementBoard)
                {
                    OpenMoreGames();
                }
                break;
            //Watch cutscenes
            case ("Storyboard1"):
                // Each storyboard command passes its own name through as the scene name to load.
                ReplayStoryboard("Storyboard1");
                break;
            case ("Storyboard2"):
                ReplayStoryboard("Storyboard2");
                break;
            case ("Storyboard3"):
                ReplayStoryboard("Storyboard3");
                break;
            case ("Storyboard4"):
                ReplayStoryboard("Storyboard4");
                break;
            case ("Storyboard5"):
                ReplayStoryboard("Storyboard5");
                break;

            case ("ToggleTrees"):
                ToggleTrees();
                break;
        }
    }

    /// <summary>
    /// Hides the main buttons at once and defers the scene choice to WaitAndLoad; the research
    /// event is logged in this same frame, before any load begins.
    /// </summary>
    private void StartGame()
    {
        DeactivateMainMenu();
        StartCoroutine(WaitAndLoad());

        ResearchManager.Instance.MenuStart();
    }

    /// <summary>
    /// Every path that dismisses the dialog ends here, which also returns menu navigation to
    /// Pages.Main.
    /// </summary>
    private void CloseDialog()
    {
        TitleScreenDialog.Instance.Close();
        tk2dButton.currentMenuIndex = 0;
    }

    private void OpenSettings()
    {
        AudioManager.Singleton.Play(TitleSounds.Singleton.uiClick);
        TitleScreenDialog.Instance.ShowSettings();
        tk2dButton.currentMenuIndex = (int)Pages.Settings;

        // On desktop the settings page uses the PC music and sound sprites and shows the saved
        // resolution and fullscreen state. These pending values are applied only by
        // ConfirmResolution.
        if (!Utilities.IsMobile)
        {
            musicButton = musicButtonPC;
            soundButton = soundButtonPC;
            currentResolution = SaveData.GetScreenResolution();
            resolutionText.text = string.Format("{0} x {1}", currentResolution.width, currentResolution.height);
            resolutionText.Commit();
            fullscreenEnabled = SaveData.GetFullscreenModeEnabled();
            fullscreenCheck.renderer.enabled = fullscreenEnabled;
        }

        // Called after the sprite swap so the colors land on the sprites now shown.
        SetupColorButtons();

        ResearchManager.Instance.MenuOptions();
    }

    private void OpenCutscenes()
    {
        AudioManager.Singleton.Play(TitleSounds.Singleton.uiClick);
        TitleScreenDialog.Instance.ShowCutscenes();
        tk2dButton.currentMenuIndex = (int)Pages.WatchCutscenes;
        ResearchManager.Instance.MenuCutscenes();
    }

    private void OpenGift()
    {
        AudioManager.Singleton.Play(TitleSounds.Singleton.uiClick);
        TitleScreenDialog.Instance.ShowGift();
        tk2dButton.currentMenuIndex = (int)Pages.GiftApp;
        ResearchManager.Instance.MenuGiftApp();
    }

    private void OpenCredits()
    {
        AudioManager.Singleton.Play(TitleSounds.Singleton.uiClick);
        TitleScreenDialog.Instance.ShowCredits();
        tk2dButton.currentMenuIndex = (int)Pages.Credits;
        ResearchManager.Instance.MenuCredits();
    }

    private void ToggleMusic()
    {
        AudioManager.Singleton.Play(TitleSounds.Singleton.uiClick);
        AudioManager.Singleton.ToggleMusic();
        SetupColorButtons();

        // The research event fires only when the toggle leaves music disabled.
        if (!AudioManager.Singleton.MusicEnabled)
        {
            ResearchManager.Instance.MenuMuteMusic();
        }
    }

    private void ToggleSound()
    {
        AudioManager.Singleton.Play(TitleSounds.Singleton.uiClick);
        AudioManager.Singleton.ToggleSound();
        SetupColorButtons();

        // The research event fires only when the toggle leaves sound disabled.
        if (!AudioManager.Singleton.SoundEnabled)
        {
            ResearchManager.Instance.MenuMuteSound();
        }
    }

    /// <summary>
    /// Closes the dialog, opens the game's store page with Application.OpenURL, then logs the
    /// confirmation.
    /// </summary>
    private void DoGiftApp()
    {
        AudioManager.Singleton.Play(TitleSounds.Singleton.jackAlright);
        CloseDialog();

        string uri=string.Empty;

        uri = "https://play.google.com/store/apps/details?id=com.LorvevelLabs.JackLumber";

		if (!string.IsNullOrEmpty(uri))
		{
			Application.OpenURL(uri);
		}

        ResearchManager.Instance.MenuGiftConfirm();
    }

    private void DeclineGiftApp()
    {
        AudioManager.Singleton.Play(TitleSounds.Singleton.jackAwNuts);
        CloseDialog();
    }

    private void OpenMoreGames()
    {
        // Nothing else here hides this panel; OnApplicationPause closes it when the app resumes.
        moreGamesGo.SetActive(true);
        moreGamesOpen = true;
        ResearchManager.Instance.MenuMoreGames();
    }

    /// <summary>
    /// Reports the rewatch achievement, hides the dialog without animation and loads the storyboard
    /// scene directly by name. Setting AfterStoryboardSceneType to TitleScreen is what makes Start
    /// reopen the cutscene list when this scene loads again.
    /// </summary>
    private void ReplayStoryboard(String sceneName)
    {
        AudioManager.Singleton.Play(TitleSounds.Singleton.uiClick);
        ScoreManager.Singleton.ReportAchievement(Achievement.RewatchCutscene);
        ResearchManager.Instance.MenuWatchStoryboard(sceneName);
        TitleScreenDialog.Instance.CloseImmediate();
        DeactivateMainMenu();
        GlobalStorage.Instance.AfterStoryboardSceneType = LoaderIntermediate.LoadSceneTypes.TitleScreen;
        Application.LoadLevel(sceneName);
    }

    private IEnumerator WaitAndLoad()
    {
        // Waits one frame, so scanning and loading begin after the frame in which StartGame hid
        // the main buttons.
        yield return null;

        // Finds the first unwatched storyboard from 1 to 4 whose world is unlocked; storyboard 1
        // needs no unlock. Example: if 1 is watched and 2 is unwatched with world 2 unlocked, the
        // loop stops at 2. If world 2 is locked, it moves on to 3.
        int unwatchedStoryboard = -1;
        for (int storyboard = 1; storyboard <= 4; storyboard++)
        {
            if (!GlobalStorage.Instance.WasStoryboardWatched(storyboard))
            {
                if (storyboard == 1 || WorldsDetailsManager.IsWorldUnlocked(storyboard))
                {
                    unwatchedStoryboard = storyboard;
                    break;
                }
            }
        }

        // With nothing to show (still -1), it sets menu index -2 and goes straight to the home
        // base. Otherwise the storyboard plays and is told to continue to the home base
        // afterwards.
        if (unwatchedStoryboard <= 0)
        {
            tk2dButton.currentMenuIndex = -2;
            Utilities.LoadCustomSceneType(LoaderIntermediate.LoadSceneTypes.HomeBase);
        }
        else
        {
            GlobalStorage.Instance.AfterStoryboardSceneType = LoaderIntermediate.LoadSceneTypes.HomeBase;
            Utilities.LoadCustomSceneType(LoaderIntermediate.StoryboardNumToStoryboardLoadSceneType(unwatchedStoryboard));
        }
    }

    private void DeactivateMainMenu()
    {
        mainButtonsContainer.SetActive(false);
    }

    private void OpenResetData()
    {
        AudioManager.Singleton.Play(TitleSounds.Singleton.uiClick);
        TitleScreenDialog.Instance.ShowResetData();
        tk2dButton.currentMenuIndex = (int)Pages.ResetData;
    }

    /// <summary>
    /// Returns from the reset confirmation to the settings content without replaying the slide-in
    /// tween, since the dialog is already open.
    /// </summary>
    private void CloseResetData()
    {
        AudioManager.Singleton.Play(TitleSounds.Singleton.uiClick);
        TitleScreenDialog.Instance.ShowSettingsWithoutTween();
        tk2dButton.currentMenuIndex = (int)Pages.Settings;
    }

    /// <summary>
    /// Changes only the checkbox and the pending flag; nothing is applied or saved until
    /// ConfirmResolution.
    /// </summary>
    private void ToggleFullscreen()
    {
        fullscreenEnabled = !fullscreenEnabled;
        fullscreenCheck.renderer.enabled = fullscreenEnabled;
    }

    /// <summary>
    /// Moves currentResolution to the entry of Screen.resolutions that follows an exact width,
    /// height and refresh-rate match, wrapping at the end. Example: with three modes and a match at
    /// index 2, (2 + 1) % 3 gives index 0. If nothing matches, the resolution stays unchanged and
    /// only the label is redrawn.
    /// </summary>
    private void ToggleResolution()
    {
        Resolution[] resolutions = Screen.resolutions;

        int resolutionIndex = -1;
        for (int i = 0; i < resolutions.Length; ++i)
        {
            Resolution resolution = resolutions[i];
            if (currentResolution.height == resolution.height &&
                currentResolution.width == resolution.width &&
                currentResolution.refreshRate == resolution.refreshRate)
            {
                resolutionIndex = i;
                break;
            }
        }

        if (resolutionIndex >= 0)
        {
            resolutionIndex = (resolutionIndex + 1) % resolutions.Length;
            currentResolution = resolutions[resolutionIndex];
        }

        resolutionText.text = string.Format("{0} x {1}", currentResolution.width, currentResolution.height);
        resolutionText.Commit();
    }

    private void ConfirmResolution()
    {
        // This local holds the previously saved resolution, while this.currentResolution is the
        // pending choice. The new settings are saved to disk before the two are compared.
        Resolution currentResolution = SaveData.GetScreenResolution();
        SaveData.SetFullscreenModeEnabled(fullscreenEnabled);
        SaveData.SetScreenResolution(this.currentResolution);
        SaveData.ForceSaveToDisk();

        // Only a change in fullscreen state, width or height triggers a switch; a
        // refresh-rate-only change just closes the dialog. A switch applies the mode at 60 Hz,
        // destroys VectorCam and reloads the title scene so resolution-dependent objects are
        // rebuilt.
        if ((Screen.fullScreen != fullscreenEnabled) ||
            currentResolution.width != this.currentResolution.width ||
            currentResolution.height != this.currentResolution.height)
        {
            Screen.SetResolution(this.currentResolution.width, this.currentResolution.height, fullscreenEnabled, 60);

            //Force camera re-init since some items based off resolution (i.e. STATS PANEL)
            GameObject vectorCam = GameObject.Find("VectorCam");
            if (vectorCam != null)
            {
                Destroy(vectorCam);
            }
            Utilities.LoadCustomSceneType(LoaderIntermediate.LoadSceneTypes.TitleScreen);
        }
        else
        {
            CloseDialog();
        }
    }

    /// <summary>
    /// Wipes and saves the data before reloading the title scene, so the reloaded scene starts from
    /// the reset state.
    /// </summary>
    private void ResetGameData()
    {
        AudioManager.Singleton.Play(TitleSounds.Singleton.uiClick);
        SaveData.ResetGameData();
        SaveData.ForceSaveToDisk();
        CloseDialog();
        ResearchManager.Instance.ResetDataConfirm();
        Utilities.LoadCustomSceneType(LoaderIntermediate.LoadSceneTypes.TitleScreen);
    }

    private void SetupColorButtons()
    {
        // Skips recoloring when either sprite is inactive in the hierarchy; green means enabled
        // and red means disabled.
        if ((musicButton.gameObject.activeInHierarchy) && (soundButton.gameObject.activeInHierarchy))
        {
            Color redColor = new Color(0.8f, 0.06666667f, 0.06666667f);
            Color greenColor = new Color(0.24705882f, 0.80784315f, 0.16078432f);

            musicButton.color = AudioManager.Singleton.MusicEnabled ? greenColor : redColor;
            soundButton.color = AudioManager.Singleton.SoundEnabled ? greenColor : redColor;
        }
    }

    private void OpenSocial()
    {
        AudioManager.Singleton.Play(TitleSounds.Singleton.uiClick);
        TitleScreenDialog.Instance.ShowSocial();
        tk2dButton.currentMenuIndex = (int)Pages.Social;
        ResearchManager.Instance.MenuSocial();
    }

    private void FollowFacebook()
    {
        StartCoroutine(FollowFacebookInternal());
    }

    /// <summary>
    /// The click and the total event are logged immediately. After one second the flag shows
    /// whether OnApplicationPause fired in the meantime: if so, the visit counts as native; if not,
    /// the web profile page is opened and counted as web.
    /// </summary>
    private IEnumerator FollowFacebookInternal()
    {
        AudioManager.Singleton.Play(TitleSounds.Singleton.uiClick);
        ResearchManager.Instance.MenuFacebookTotal();

        didLeaveApplication = false;
        yield return new WaitForSeconds(1.0f);

        if (didLeaveApplication)
        {
            ResearchManager.Instance.MenuFacebookNative();
        }
        else
        {
            ResearchManager.Instance.MenuFacebookWeb();
            Application.OpenURL("http://facebook.com/" + Utilities.FacebookID);
        }
    }

    private void FollowTwitter()
    {
        StartCoroutine(FollowTwitterInternal());
    }

    private IEnumerator FollowTwitterInternal()
    {
        AudioManager.Singleton.Play(TitleSounds.Singleton.uiClick);
        ResearchManager.Instance.MenuTwitterTotal();

        // Uses the same one-second pause check as the Facebook path. Both coroutines share
        // didLeaveApplication, so running them together lets each see the other's reset.
        didLeaveApplication = false;
        yield return new WaitForSeconds(1.0f);

        if (didLeaveApplication)
        {
            ResearchManager.Instance.MenuTwitterNative();
        }
        else
        {
            ResearchManager.Instance.MenuTwitterWeb();
            Application.OpenURL("http://twitter.com/" + Utilities.TwitterID);
        }
    }

    private void OpenShelf()
    {
        AudioManager.Singleton.Play(TitleSounds.Singleton.uiClick);

        // Slides the tab and the shelf to their open local heights over 0.2 seconds; CloseShelf
        // uses the matching closed heights of 14 and -60.
        iTween.MoveTo(shelfTab, iTween.Hash("y", -20f, "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeOutQuad));
        iTween.MoveTo(shelfParent, iTween.Hash("y", -37f, "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeOutQuad));

        shelfOpen = true;
    }

    private void CloseShelf()
    {
        AudioManager.Singleton.Play(TitleSounds.Singleton.uiClick);

        iTween.MoveTo(shelfTab, iTween.Hash("y", 14f, "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeInQuad));
        iTween.MoveTo(shelfParent, iTween.Hash("y", -60f, "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeInQuad));

        shelfOpen = false;
    }

    #region LOG PARTICLE TOGGLING
    /// <summary>
    /// Stops the log particles if they are playing; otherwise it plays a voice line and starts
    /// them.
    /// </summary>
    private void ToggleTrees()
    {
        if (psLogs.isPlaying)
        {
            psLogs.Stop();
        }
        else
        {
            AudioManager.Singleton.Play(TitleSounds.Singleton.jackAlright);
            psLogs.Play();
        }
    }
    #endregion //LOG PARTICLE TOGGLING

    #region REPORTING STEAM ACHIEVEMENTS FIX
    /// <summary>
    /// Waits one second and does nothing without a Steam interface. Otherwise it re-reports each
    /// achievement whose saved progress is at least 100, one per frame.
    /// </summary>
    private IEnumerator ForceReportSteamAchievements()
    {
        yield return new WaitForSeconds(1);

        if (Steamworks.SteamInterface == null)
        {
            yield break;
        }

        foreach (Achievement achievement in Enum.GetValues(typeof(Achievement)))
        {
            float percentComplete = SaveData.GetAchievementProgress(achievement);
            if (percentComplete >= 100)
            {
                ScoreManager.Singleton.ReportAchievement(achievement);
                yield return null;
            }
        }
    }
    #endregion //REPORTING STEAM ACHIEVEMENTS FIX

    private void OnApplicationPause(bool pause)
    {
        // Runs on both pause and resume, and any call marks the app as left for the follow
        // coroutines. On resume, an open more-games panel is closed.
        didLeaveApplication = true;
        if (!pause && moreGamesGo.activeInHierarchy && moreGamesOpen)
        {
			moreGamesGo.SetActive(false);
			moreGamesOpen = false;
        }
    }
}
