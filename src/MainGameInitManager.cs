/*
 * Starts the main game scene, either directly when the scene is loaded on its own or after an
 * intro animation when the game is entered through the loader. Awake disables all cameras and
 * decides whether the load is direct. A direct load runs Init, which turns on the cameras and
 * audio listener and runs one-time setup, and then DirectStart, which skips the transition and
 * starts music and the level. Otherwise InitMainGame runs the intro path: it frees memory, calls
 * Init, plays the log explosion and begins the forest transition.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Cryptography;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class MainGameInitManager : MonoBehaviour {
    public LevelManager levelManager;
    public DrawRoute drawRoute;
    public Camera[] allCameras; // The list of cameras that needs to turned on in the main game
    public AudioListener audioListener; // The audio listener

	public ForestExplosionTransition forestExplosionTransition;
	public Transform tempLogContainer;

    // Level Editor Connection
    public LevelEditor levelEditor;
    /// <summary>
    /// Set only in Awake, for the GameScene and LevelEditor scenes; it selects DirectStart over the
    /// intro path.
    /// </summary>
    private bool directLoading; // If this is true, then it's not going through the loading screen
    public bool skipWhiteout;
    public bool isLevelEditorMode; // if true then will not start the background music

    public BackgroundGraphics backgroundGraphics;

    public ParticleSystem logExplosion;
    public GameObject[] stumps;

    public bool immediateStart = false;

    public Camera afterAnimaticFirstCamera;

	bool isFirstInit = true;
	
	void Awake()
	{
        // First Disable All cameras
        foreach (Camera camera in allCameras)
        {
            camera.enabled = false;
        }

        // Editor mode is forced off in builds and whenever the game scene is not loaded directly.
        if (!UnityEngine.Application.isEditor)
            isLevelEditorMode = false;

		// catch straight loads, and start properly
		if (Application.loadedLevelName == "GameScene" || Application.loadedLevelName == "LevelEditor")
		{
            directLoading = true;
		}
		else
		{
		    isLevelEditorMode = false;
		}

        // Editor mode always skips the whiteout.
        if (isLevelEditorMode)
            skipWhiteout = true;

        if (directLoading)
        {
            DirectLoadInit();
        }
	}

    /// <summary>
    /// Uses and resets LoadSceneMinDelay so a minimum loading time is enforced only once. If not
    /// enough real time has passed since the loader started, Init and DirectStart wait for the
    /// rest; otherwise Init runs now and Start calls DirectStart. Example: a delay of 3 seconds
    /// with 1.2 elapsed waits the converted equivalent of 1.8 seconds.
    /// </summary>
    void DirectLoadInit()
    {
        bool canStartImmediately = true;

        float loadSceneMinDelay = GlobalStorage.Instance.LoadSceneMinDelay;
        GlobalStorage.Instance.LoadSceneMinDelay = 0;
        if (loadSceneMinDelay > 0)
        {
            float elapsedTime = Time.realtimeSinceStartup - LoaderIntermediate.realStartLoadTime;

            if (elapsedTime < loadSceneMinDelay)
            {
                // The remaining real time is converted because WaitForSeconds follows the game's
                // time scale.
                StartCoroutine(WaitAndInit(TimeManager.CovertTimeToTimeIgnoringTimeScale(loadSceneMinDelay - elapsedTime)));
                canStartImmediately = false;
            }
        }
        
        if (canStartImmediately)
        {
            immediateStart = true;
            Init();
        }
    }

    IEnumerator WaitAndInit(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        Init();
        DirectStart();
    }

    /// <summary>
    /// Can run more than once: cameras and the listener are enabled every time, while route drawing
    /// and camera controllers are set up only on the first call, guarded by isFirstInit.
    /// </summary>
    void Init()
    {
        // Turn audio listener on
        audioListener.enabled = true;

        // Turn all cameras on
        foreach (Camera camera in allCameras)
        {
            camera.enabled = true;
        }

        if (isFirstInit)
        {
            drawRoute.Init();

            // For each camera, if it has Camera3DController, Init();
            foreach (Camera camera in allCameras)
            {
                if (camera.GetComponent<Camera3DController>() != null)
                    camera.GetComponent<Camera3DController>().Init();
            }

            isFirstInit = false;
        }
    }

    // This is call after the first animatic
    public void SecondTimeDisableStart()
    {
        // First Disable All cameras
        foreach (Camera camera in allCameras)
        {
            camera.enabled = false;
        }

        // Turn audio listener off
        audioListener.enabled = false;
    }

    /// <summary>
    /// Enables the listener and the post-animatic camera first, then spends two frames unloading
    /// unused assets and collecting garbage before Init. The log explosion coroutine then runs
    /// alongside, and the transition begins 0.1 seconds later.
    /// </summary>
    IEnumerator InitStart()
    {
        // Turn audio listener on
        audioListener.enabled = true;

        afterAnimaticFirstCamera.enabled = true;

        yield return null;

        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        yield return null;

        Init();
        
        TimeManager.SetGamePlayTime();

        
        backgroundGraphics.SwapBackgroundMesh();
        
        StartCoroutine(BeginLogExplosion());
        
        yield return new WaitForSeconds(0.1f);

        // Begin Transition Ending
        BeginTransitionEnding();
	}

    void BeginTransitionEnding()
    {
        PlayBackgroundMusic();
        forestExplosionTransition.BeginAnimation();
    }

    /// <summary>
    /// After 0.5 seconds, emits 20 log particles and fades them to transparent over 1 second while
    /// each stump fades to full opacity over 0.8 seconds.
    /// </summary>
    IEnumerator BeginLogExplosion()
    {
        string particleFilename = "LogTextures/logParticle_w2";
        logExplosion.renderer.material.mainTexture = (Texture2D)Resources.Load(particleFilename, typeof(Texture2D));
        
        yield return new WaitForSeconds(0.5f);
        logExplosion.Emit(20);
        iTween.ColorTo(logExplosion.gameObject, new Color(1f, 1f, 1f, 0f), 1f);

        foreach (GameObject stump in stumps)
        {
            iTween.FadeTo(stump, 1f, 0.8f);
        }
    }

    // When the game is launched
    public void BeginLevel()
    {
        // In level editor mode the level manager is left alone.
        if (!isLevelEditorMode)
        {
            levelManager.Init();
        }
    }

    void Start()
    {
        if (immediateStart)
        {
            DirectStart();
        }
    }

    /// <summary>
    /// Does nothing unless the scene was loaded directly; background music is skipped in editor
    /// mode.
    /// </summary>
    void DirectStart()
    {
        if (directLoading)
        {
            forestExplosionTransition.IgnoreAnimation();
            TimeManager.SetGamePlayTime();
            if (!isLevelEditorMode)
                PlayBackgroundMusic();

            BeginLevel();
        }
    }

    public void InitMainGame()
    {
        StartCoroutine(InitStart());
    }

    // Called by LevelEditor using LevelEditorStartSettings
    public void InitMainGameSkipIntro()
    {
        forestExplosionTransition.IgnoreAnimation();

        Init();

        TimeManager.SetGamePlayTime();
        PlayBackgroundMusic();

        BeginLevel();
    }

    void PlayBackgroundMusic()
    {
        // Play the theme
        BackgroundMusic.Singleton.Play();
    }
}
