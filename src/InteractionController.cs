/*
 * Turns mouse and Shift-key input into the slicing game's slow-time recording cycle and its pause
 * menu. Each frame, Update decides whether a press goes to a pause-menu button, found by a raycast
 * on the UI and PauseMenu layers, or starts slow time and recording through GeneralButtonDown. A
 * release calls GeneralButtonUp, which only raises stopSlowTimeLateUpdate. LateUpdate then stops
 * the timer and recording and chooses animal playback, slice playback or EndPlayback. Private
 * flags carry state between these steps, and PauseGame toggles between paused and resumed.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class InteractionController : MonoBehaviour
{
	public Axe axe;
	public Camera uiCamera;
	public Camera camera3D;
	public Camera camera3D2;
	public Camera cameraBackground3D;
	public Camera camera2D;
	public Camera3DController cam3dCont;
	public Camera3DController cam3d2Cont;
	public Camera3DController camBackground3DCont;
	public LevelSummary levelSummary;
	public MoveAxeAlongRoute moveAxeAlongRoute;
	
	/// <summary>
	/// Backing value for LogMarkedCount, reset to 0 whenever a playback finishes.
	/// </summary>
	int logMarkedCount = 0;
	
	public RecordRoute recorder;
	public EdgeTouchDetector edgeTouchDetector;
	public BackgroundSkies backgroundSky;
	public DrawRoute drawer;
	public GameObject hudPopPrefab;
	public GameObject hudPopComboPrefab;
	public PauseInfo pauseInfo;
	public GameObject specialBarPrefab;
	
	/// <summary>
	/// Looping slow-time sound started by BeginSlowDown; non-null means it is playing, and
	/// EndPlayback or WaitAndCompleteAnimalPlayback must stop it, unduck the music and null it.
	/// </summary>
	AudioSource loopingSlowTime;
	public AudioSource slicePlaybackAudioSrc;
	
	public AudioSource click;
	
	bool isPaused = false;
	/// <summary>
	/// Set true in Awake, so Update ignores all input until IsDisabled is cleared.
	/// </summary>
	bool isDisabled = false;
	bool isTutorial = false;	
	
	/// <summary>
	/// When true at EndPlayback with at least one slice, the splat sound plays instead of the
	/// explosion and the flag resets to false.
	/// </summary>
	public bool maple = false;
		
	/// <summary>
	/// Set by GeneralButtonUpOnNextFrame; the next unpaused Update runs GeneralButtonUp and reads
	/// no other input that frame.
	/// </summary>
	private bool buttonUpOnNextFrameOverride = false;
	
	public BossController bossController;
	public LevelManager levelManager;	
	public GameObject pauseMenu;
	public WeatherManager weatherManager;
	public LogTosser logTosser;
	
	/// <summary>
	/// Raised on finger-up and consumed by LateUpdate, so recording teardown runs after every
	/// Update of the frame.
	/// </summary>
	private bool stopSlowTimeLateUpdate = false;
	/// <summary>
	/// True when the timer was empty at finger-up; LateUpdate uses it to choose between the timeout
	/// bar and the fail bar.
	/// </summary>
	private bool ranOutOfTime = false;
	
	/// <summary>
	/// Slow-time starts in the current group; GeneralButtonDown allows a start only while this is
	/// below 2, and ActivateNewGroup resets it.
	/// </summary>
	private int slowTimePerGroup = 0;
	/// <summary>
	/// Captured in LateUpdate before the juice is cleared, so EndPlayback pays the perfect bonus on
	/// the time left at finger-up.
	/// </summary>
	private float percentTimeLeftAtEndOfGroup;
		
	public AudioSource fireLoopSrc;
	public AudioSource slowTimeEndingSoonSrc;
	

	[HideInInspector]
	public Shader vertexLitShader;
	[HideInInspector]
	public Shader tk2DTransparentShader;
	[HideInInspector]
	public Shader alphaSelfIllumShader;
	[HideInInspector]
	public Shader additiveShader;
	[HideInInspector]
	public Shader additiveNonMobileShader;
	[HideInInspector]
	public Shader transparentDiffuseShader;
	[HideInInspector]
	public Shader mobileDiffuseShader;
	[HideInInspector]
	public Shader nonMobileDiffuseShader;
	[HideInInspector]
	public Shader opaqueUnlitShader;


	int uiLayer;
	int pauseMenuLayer;
	/// <summary>
	/// Mask covering only the UI and PauseMenu layers, which limits every button raycast.
	/// </summary>
	int btnRaycastLayerMask;
	
	/// <summary>
	/// Shared raycast output, meaningful only right after a Raycast call that returned true.
	/// </summary>
	RaycastHit rayHit;
	
	/// <summary>
	/// Set by the first instance to run Awake; later instances leave it unchanged.
	/// </summary>
	public static InteractionController singleton = null;

	/// <summary>
	/// Starting at -1 makes LateUpdate's elapsed-time check pass before any slow time has begun.
	/// </summary>
	float slowTimeStartTime = -1.0f; //time that the slow time starts to check for accidental time slowdowns, if this was too small 
	//then the player shouldn't be penalized for an oopsy move

	public bool perfectCutCameraEnabled = true;


	/// <summary>
	/// The setter clamps only from above: assigning 11 stores 8, while negative values are kept.
	/// </summary>
	public int LogMarkedCount 
	{ 
		get
		{
			return logMarkedCount;
		}
		set
		{
			logMarkedCount = Mathf.Min(value, 8);
		}
	}
	
	
	
	public bool IsTutorial
	{
		get
		{
			return isTutorial;
		}
		set
		{
			isTutorial = value;
		}
	}
	
	/// <summary>
	/// Read-only; only PauseGame changes it.
	/// </summary>
	public bool IsPaused 
	{
		get
		{
			return isPaused;
		}
	}
		

	public bool IsDisabled 
	{
		get
		{
			return isDisabled;
		}
		set
		{
			isDisabled = value;
		}
	}
	
	void OnApplicationPause( bool paused )
	{
		UnityPaused( paused );
	}
	
	/// <summary>
	/// On non-mobile platforms, losing focus pauses the game. Regaining focus passes false, which
	/// UnityPaused ignores, so the game stays paused until the player resumes.
	/// </summary>
	void OnApplicationFocus( bool focus )
	{
		if( !Utilities.IsMobile )
		{
			UnityPaused( !focus );
		}
	}
	
	/// <summary>
	/// Acts only on a pause while the game is neither paused nor disabled. A recording in progress
	/// gets a deferred finger-up from WaitAndLiftFinger, and the game is paused right away.
	/// </summary>
	void UnityPaused (bool paused)
	{
		if( paused && !isPaused && !isDisabled)
		{
			if( recorder.IsRecording() )
			{
				StartCoroutine( WaitAndLiftFinger() );
			}
			
			PauseGame();
			
			ResearchManager.Instance.GamePauseFromSuspend();
		}
	}
	
		
	public void ShakeCam(float amount)
	{
		// Both 3D camera controllers shake by the same amount, so they stay in step.
		cam3dCont.ShakeCamera( amount );
		cam3d2Cont.ShakeCamera( amount );
	}
	
	/// <summary>
	/// Waits one frame, then forces a finger-up. It calls LateUpdate directly so the teardown runs
	/// now, then freezes time again because EndPlayback restores gameplay time.
	/// </summary>
	public IEnumerator WaitAndLiftFinger()
	{
		yield return null;
		
		ranOutOfTime = false;
		stopSlowTimeLateUpdate = true;
		
		FrozenTimer.singleton.ClearJuice();
		
		LateUpdate();
		
		TimeManager.PauseTime();
	}
	
	void Awake ()
	{
		if( singleton == null )
		{
			singleton = this;
		}
		
		// Unity then reports a single touch, so a second finger cannot act as a separate press.
		Input.multiTouchEnabled = false;
			
		IsDisabled = true;
		
		vertexLitShader = Shader.Find( "VertexLit" );
		tk2DTransparentShader = Shader.Find("tk2d/PremulVertexColor");
		
		alphaSelfIllumShader = Shader.Find ("Unlit/AlphaSelfIllumWithFade");
		additiveShader = Shader.Find ("Mobile/Particles/Additive");
		additiveNonMobileShader = Shader.Find ("Particles/Additive");
		transparentDiffuseShader = Shader.Find ("Transparent/Diffuse");
		mobileDiffuseShader = Shader.Find ("Mobile/Diffuse");
        nonMobileDiffuseShader = Shader.Find ("Diffuse");
		opaqueUnlitShader = Shader.Find ("Unlit/UnlitColored");
		
		
		DynamicsManager.SetGameGravity();
		
		uiLayer = LayerMask.NameToLayer("UI");
		pauseMenuLayer = LayerMask.NameToLayer("PauseMenu");
		// With this mask, button raycasts ignore gameplay objects.
		btnRaycastLayerMask = LayerMaskHelper.OnlyIncluding( uiLayer, pauseMenuLayer );
		
		// On slower iOS devices other than iPad, the directional light is switched off and the
		// ambient light is set to full white instead.
		if( Utilities.IsiOSSlower && Platforms.platform != Platform.iPad && GameObject.Find("Directional light"))
		{
			Light diLight = GameObject.Find("Directional light").light;
			diLight.enabled = false;
			RenderSettings.ambientLight = new Color( 1,1,1,1 );
		}
	}
	
	#region slicing loop
	// Update is called once per frame
	void Update ()
	{
		// Tutorial mode blocks the whole input loop, including the pause menu.
		if (!isDisabled && !isTutorial)
		{						
			if( !isPaused )
			{//Not Paused			
				// A deferred finger-up takes priority over any press or release read this frame.
				if( buttonUpOnNextFrameOverride )
				{
					buttonUpOnNextFrameOverride = false;
					GeneralButtonUp();
				}
				//Have drawing device
				else if( Input.GetMouseButtonDown( 0 )  ||
						(Input.GetKeyDown( KeyCode.LeftShift )) ||
						(Input.GetKeyDown( KeyCode.RightShift ))	)
				{
					//Start Drawing

					if( mouseDrawing || keyDrawing != KeyCode.None ) 
					{
						// A press from a second device while one is already drawing is ignored,
						// and the early return also skips drawer.StartDraw for this frame.
						return;
					}
					
					// The mouse wins over the keys, and if both Shift keys go down in the same
					// frame, LeftShift is recorded.
					mouseDrawing = Input.GetMouseButtonDown( 0 );
					if( !mouseDrawing ) //If not mouse, keyboard
						keyDrawing = Input.GetKeyDown( KeyCode.LeftShift ) ? KeyCode.LeftShift : KeyCode.RightShift;
					
					//Continue Drawing
					if( recorder.IsRecording() )
					{//Recording Playback
						//Make sure didn't just become touched after returning from top
						if( edgeTouchDetector.IsImproperReturnFromEdge() )
						{
							// A new press after an improper return from the screen edge ends the
							// current recording instead of continuing it.
							GeneralButtonUp();
						}
						else
						{
							GeneralButtonDown();
						}
					}
					else
					{//NOT Recording Playback	
						GeneralButtonDown();
					}
				}
				else if( (Input.GetMouseButton( 0 )) ||
						Input.GetKey( KeyCode.LeftShift ) ||
						Input.GetKey( KeyCode.RightShift ) )
				{//Drawing || Continue Holding Key
					
					// If the finger slides off the pause button while held, the press becomes an
					// ordinary button-down, which may start slow time.
					if( pauseBtnButtonDown )
					{
						//Make sure still on a pause button
						if( !IsOverPauseButton() )
						{
							pauseBtnButtonDown = false;
							GeneralButtonDown();
						}
					}
					else					
					{				
						GeneralButtonHeldDown();
					}
				}
				else if( (Input.GetMouseButtonUp(0)) ||
						Input.GetKeyUp( KeyCode.LeftShift ) ||
						Input.GetKeyUp( KeyCode.RightShift ) )
				{
					// A release is accepted only from the device that started drawing. For
					// example, while drawing with LeftShift, a mouse-up or a RightShift release
					// returns early and the drawing state stays.
					if( !mouseDrawing )
					{
						if( Input.GetMouseButtonUp(0) )
							return;
						if( keyDrawing == KeyCode.LeftShift && !Input.GetKeyUp(KeyCode.LeftShift) )
							return;
						if( keyDrawing == KeyCode.RightShift && !Input.GetKeyUp(KeyCode.RightShift) )
							return;
					}
					else
					{
						if( !Input.GetMouseButtonUp( 0 ) )
							return;
					}
					
					//Clear
					if( pauseBtnButtonDown )
					{				
						//Make sure still on a pause button					
						pauseBtnButtonDown = false;
						// The game pauses only if the release is still over the pause button; a
						// release anywhere else just disarms it.
						if( IsOverPauseButton() )
						{
							PauseGame();
							ResearchManager.Instance.GamePause();
						}
					}
					else
					{				
						GeneralButtonUp();
					}
					
					// The drawing state is cleared only after an accepted release.
					mouseDrawing = false;
					keyDrawing = KeyCode.None;
				}
				else if( Input.GetKeyUp( KeyCode.Escape ) )
				{
					PauseGame();
				}
				if( recorder.IsRecording() )
				{
					drawer.StartDraw();
				}
			}
			else
			{//Is Paused			
				// While paused, a click is routed to GeneralButtonDown for Continue, Retry and
				// Home, and Escape toggles back to resume.
				if( Input.GetMouseButtonDown( 0 ) )
				{
					GeneralButtonDown();
				}	
				else if( Input.GetKeyUp( KeyCode.Escape ) )
				{
					PauseGame();
				}
			}
		}
	}
	#endregion
		
	public void SetTutorialMode( bool isOn )
	{
		isTutorial = isOn;
	}
	
	/// <summary>
	/// Starts the slow-down coroutine, which freezes time while in tutorial mode, then starts the
	/// timer and a recording with the flag set to true.
	/// </summary>
	public void BeginTutorial()
	{
		StartCoroutine( "BeginSlowDown" );
		
		FrozenTimer.singleton.StartTimer();
		
		recorder.BeginRecording(true);
	}
	
	public void Retry()
	{
		// Marks a tutorial retry only when the active level is 1-1 and 1-1 has already been
		// completed; the scene then reloads after 0.1 s.
		if( GlobalStorage.Instance.ActiveLevelDetailsObject != null
			&& GlobalStorage.Instance.ActiveLevelDetailsObject.WorldLevel == new WorldLevel(1,1)
			&& GlobalStorage.Instance.HighestLevelCompleted >= new WorldLevel(1,1) )
		{
			LevelManager.retryOnTutorialLevel = true;
		}
		StartCoroutine( LoadLevelWithDelay( "GameScene",0.1f));
	}
	
	IEnumerator LoadLevelWithDelay( string level, float time )
	{
		// WaitForSeconds counts scaled time, so it does not finish while the time scale is zero.
		yield return new WaitForSeconds( time );
		Application.LoadLevel( level );
	}
	
	public void LoadNewLevel()
	{
		Application.LoadLevel( "GameScene" );
	}
	
	public void ReturnToCabin()
	{
		
		Utilities.LoadCustomSceneType( LoaderIntermediate.LoadSceneTypes.HomeBase );
		
	}
	
	
	/// <summary>
	/// True from a press on PauseBtn until the matching release or until the finger slides off.
	/// </summary>
	bool pauseBtnButtonDown = false;
		
	//Method to make sure not dragging finger from outside the pause button so that
	//mute button can not be activated outside pause menu
	bool IsOverPauseButton()
	{
		bool isOverPauseButton = false;
		// True only if the ray hits, within 100 units, an object both tagged PauseMenuButtons and
		// named PauseBtn.
		if( Physics.Raycast( uiCamera.ScreenPointToRay( Input.mousePosition), out rayHit, 100, btnRaycastLayerMask ) &&
			rayHit.transform.tag == "PauseMenuButtons" && 
			rayHit.transform.name == "PauseBtn" )
		{
			isOverPauseButton = true;
		}
		return isOverPauseButton;
	}
		
	void GeneralButtonDown ()
	{
		// When not recording, any hit on the UI or PauseMenu layers takes the press and returns,
		// even if the object is not a menu button. Otherwise the press may start slow time.
		if( !recorder.IsRecording() && Physics.Raycast( uiCamera.ScreenPointToRay(Input.mousePosition), out rayHit, 100, btnRaycastLayerMask ) )
		{	
			if( rayHit.transform.tag == "PauseMenuButtons" )
			{
				Transform hitButtonTransform = rayHit.transform;
				if( hitButtonTransform.name == "PauseBtn" )
				{
					if( !isPaused )
					{
						AudioManager.Singleton.Play(Sounds.Singleton.uiClick);
						// PauseBtn only arms the press; the pause happens on release in Update,
						// and only over the same button.
						pauseBtnButtonDown = true;
					}
				}
				else if( hitButtonTransform.name == "ContinueBtn" )
				{
					AudioManager.Singleton.Play(Sounds.Singleton.uiClick);
					// Pressed while paused, so this PauseGame call resumes.
					PauseGame();
				}
				else if(hitButtonTransform.name == "RetryBtn" )
				{
					AudioManager.Singleton.Play(Sounds.Singleton.uiClick);
					// Resumes first so that time runs again, then schedules the reload and hides
					// the level summary.
					PauseGame();
					Retry();
					
					StartCoroutine(levelSummary.HideExternal());
				}
				else if( hitButtonTransform.name == "HomeBaseBtn" )
				{
					AudioManager.Singleton.Play(Sounds.Singleton.uiClick);
					PauseGame();
					
					StartCoroutine(levelSummary.HideExternal());
					
					ReturnToCabin();
				}
			}
			
			return;
		}
		
		if( !isPaused && !pauseBtnButtonDown)
		{
			if( !edgeTouchDetector.IsReturningFromEdge( Input.mousePosition ) )
			{
				// During playback, a new press only plays the buzzer.
				if( recorder.IsPlaying() )
				{
					AudioManager.Singleton.Play(Sounds.Singleton.generalWrongBuzzer, 0.5f);
				}
				else if( FrozenTimer.singleton.TimerPercentLeft > 0.20f && slowTimePerGroup < 2 )
				{
					// Example: with 25% of the timer left and one earlier start in this group, the
					// start is allowed and the count becomes 2, so the next press in the group
					// buzzes.
					slowTimePerGroup++;
					
					isTutorial = false;
					
					slowTimeStartTime = Time.realtimeSinceStartup;
					// Started by name so that StopCoroutine("BeginSlowDown") can end it from
					// EndPlayback and WaitAndCompleteAnimalPlayback.
					StartCoroutine( "BeginSlowDown" );
					recorder.BeginRecording(false);
				}
				else
				{
					NotEnoughJuice();
				}
			}
		}
	}
	
	public void ActivateNewGroup ()
	{
		FrozenTimer.singleton.IsNewGroup();
		slowTimePerGroup = 0;
	}
	
	/// <summary>
	/// Plays the entry sound, ducks the music and zooms the camera, then each frame multiplies the
	/// time scale by 0.8, so 1.0 becomes 0.8 and then 0.64. It stops after 0.15 s of real time or
	/// once the scale falls to 0.01, then switches to slow gameplay time.
	/// </summary>
	IEnumerator BeginSlowDown()
	{
		AudioManager.Singleton.Play(Sounds.Singleton.slowTimeEntry);
		BackgroundMusic.Singleton.DuckVolume(true);
		
		float startTime = Time.realtimeSinceStartup;
		float duration = 0.15f;
		
		GameCameraManager.Instance.Zoom( 31.5f );
				
		float newScale = 0;
		// If the game pauses during the ramp, the loop exits without setting the final time scale.
		while( !isPaused )
		{
			if( isTutorial )
			{
				
				TimeManager.PauseTime();
				weatherManager.ChangeTime(0);
				
				// The loop sound starts only if none is already playing.
				if( loopingSlowTime == null )
				{
					loopingSlowTime = AudioManager.Singleton.Play(Sounds.Singleton.slowLoopSound, true);
				}
								
				
				yield break;
			}

			// Measured in real time, so the slowing scale does not lengthen the ramp. The weather
			// gets newScale/0.4, which is 2.0 at a scale of 0.8.
			if( Time.realtimeSinceStartup - startTime < duration  && Time.timeScale > 0.01f )
			{
				newScale = Time.timeScale * 0.8f;
				weatherManager.ChangeTime(newScale/0.4f);
				TimeManager.SetSpecificTimeScale( newScale );
				yield return null;	
			}
			else
			{
				TimeManager.SetSlowGamePlayTime();
				weatherManager.ChangeTime(0);
				
				if( loopingSlowTime == null )
				{
					loopingSlowTime = AudioManager.Singleton.Play(Sounds.Singleton.slowLoopSound, true);
				}
				
				yield break;
			}
		}
	}
	
	void NotEnoughJuice()
	{
		AudioManager.Singleton.Play(Sounds.Singleton.generalWrongBuzzer, 0.5f);
	}
	
	void GeneralButtonHeldDown()
	{
	}
	
	/// <summary>
	/// Defers the finger-up to the next unpaused Update.
	/// </summary>
	public void GeneralButtonUpOnNextFrame()
	{
		buttonUpOnNextFrameOverride = true;
	}
	
	public void GeneralButtonUp()
	{
		// Any pending teardown is cleared first, so the off-screen case below leaves none queued.
		stopSlowTimeLateUpdate = false;
		
		if( recorder.IsRecording() )
		{//Has cut(s)
			
			
			// Lifting the finger near the screen edge, with time left, no improper return, no
			// timeout and a failed cut in the group, counts as going off-screen: recording
			// continues.
			if( FrozenTimer.singleton.TimerPercentLeft > 0 && edgeTouchDetector.IsNearEdge() && !edgeTouchDetector.IsImproperReturnFromEdge()
					&& !edgeTouchDetector.IsTimedOut() && GamePlayStats.NumberOfUnsuccessfulCutsThisGroup() != 0 )
			{
				edgeTouchDetector.SetOffScreen();
				return;
			}
			
			ranOutOfTime = FrozenTimer.singleton.TimerPercentLeft <= 0;
			stopSlowTimeLateUpdate = true;
						
		}
	}
	
	/// <summary>
	/// Runs the teardown at most once per flag raise: it stops the sounds, timer, recording and
	/// drawing, then picks how playback proceeds.
	/// </summary>
	void LateUpdate()
	{
		if( stopSlowTimeLateUpdate )
		{
			stopSlowTimeLateUpdate = false;
			
			AudioManager.Singleton.Play(Sounds.Singleton.slowTimeEnding);
			Sounds.Singleton.RecordingPhaseEnded();
	
			FrozenTimer.singleton.StopTimer();
			
			recorder.EndRecording();
			drawer.StopDraw();
			
			if(backgroundSky != null)
			{
				backgroundSky.StopSkyLightning();
			}
			
			// Saved before ClearJuice below, so the bonus reflects the time left at finger-up.
			percentTimeLeftAtEndOfGroup = FrozenTimer.singleton.TimerPercentLeft;
			
			if( FrozenTimer.singleton.IsSpecialFireEnabled() )
			{
				FrozenTimer.singleton.ToggleSpecialFire( false );
			}
			
			//Clear juice so player has to slow time first before an accidental time jump counters their play
			if( recorder.LogSliceCount > 0 || Time.realtimeSinceStartup - slowTimeStartTime > 0.5f )
			{
				// Example: slow time started at 10.0 s and released at 10.3 s with no slice keeps
				// the juice, while a release at 10.6 s clears it.
				FrozenTimer.singleton.ClearJuice();
			}
			
			//Dont enter if non-boss level or boss level that is allowing normal log cuts
			if( bossController != null && !bossController.ignoreCustomFail )
			{
				// When the boss controller returns true, slice playback is skipped and EndPlayback
				// runs straight away.
				bool doNotPlayback = bossController.FingerUp();
				
				if( doNotPlayback )
				{
					
					EndPlayback();
					
					return;
				}
			}

			// An animal hit takes priority over any log slices in the same recording.
			if( recorder.animalFailureThisRecording )
			{
				AnimalPlayback();
			}
			else if( recorder.LogSliceCount > 0 || recorder.WasSpecialActivated)
			{
				Playback();
				
				if( ranOutOfTime && GamePlayStats.NumberOfUnsuccessfulCutsThisGroup() > 0)
				{
					FrozenTimer.singleton.HideTimeoutTimerBar();
					
					// Random.Range with int bounds excludes the upper bound, so every index into
					// the clip array is valid.
					AudioManager.Singleton.Play(Sounds.Singleton.specialBarNoVO[ UnityEngine.Random.Range(0, Sounds.Singleton.specialBarNoVO.Length )]);
				}
				else
				{
					FrozenTimer.singleton.HideFailTimerBar();
				}
			}
			else
			{
				// Nothing was sliced and no special was used, so the group ends without a
				// playback.
				EndPlayback();
			}
		}
	}
	
	public void OverrideLogSpliceCount()
	{
		recorder.LogSliceCountOverrideClear();
	}
	
	public bool IsRecorderPlaying()
	{
		return recorder.IsPlaying();
	}

	
	public void Playback()
	{
		recorder.BeginPlayback();
		
		// The axe follows the recorded positions and impact objects, and the last flag is true
		// when the recording has at least one explosion.
		moveAxeAlongRoute.StartMovement( recorder.RecordPosList, recorder.PlayBackImpactObjDictionary, isTutorial, perfectCutCameraEnabled, recorder.ExplosionCount > 0 );
		
		// Playback audio starts only if no source is held, and EndPlayback releases it.
		if( !slicePlaybackAudioSrc )
		{
			slicePlaybackAudioSrc = AudioManager.Singleton.Play(Sounds.Singleton.slicePlaybackAudio);
		}
	}
	
	
	public void AnimalPlayback()
	{
		StartCoroutine( WaitAndCompleteAnimalPlayback() );
	}
	
	/// <summary>
	/// Uncuts and destroys every non-animal tossable under the logs container, then ends playback
	/// in playback time. The score is cleared unless SyrupBlueSpruce is owned, in which case it is
	/// kept and the cameras reset. After 0.75 s of real time the animal is pushed down and normal
	/// time resumes.
	/// </summary>
	IEnumerator WaitAndCompleteAnimalPlayback()
	{
		TossableItem animalTossableItem = null;
		
		foreach( Transform child in recorder.logsContainer.transform )
		{		
			if( child.GetComponent<Animal>() == null )
			{
				TossableItem tossItem = child.GetComponent<TossableItem>();
				
				if( tossItem != null )
				{
					tossItem.UnCutLogAndDestroy();
				}
			}
			else
			{
				// If several animals are present, only the last one found is kept.
				animalTossableItem = child.GetComponent<TossableItem>();
			}
		}
		
		yield return new WaitForSeconds( 0.01f );
		
		recorder.EndPlayback();
		
		FrozenTimer.singleton.HideFailTimerBar();
		
		StopCoroutine( "BeginSlowDown" );
		
		TimeManager.SetPlayBackTime();
		weatherManager.ChangeTime(0);
		
		if( loopingSlowTime != null )
		{
			loopingSlowTime.Stop();
			BackgroundMusic.Singleton.DuckVolume(false);
			loopingSlowTime = null;
		}
		
		
		if( !InventoryManager.Instance.CheckItem( InventoryType.SyrupBlueSpruce ) )
		{
			recorder.scoreSystem.ClearScore();
		}
		else
		{
			recorder.scoreSystem.SetPrevScoreToCurrTotalScore();
			GameCameraManager.Instance.ClearAllITweens();
			yield return null; //wait for tweens to clear
			
			GameCameraManager.Instance.ResetAll();
		}
		
		LogMarkedCount = 0;
		
		if( animalTossableItem != null )
		{
			animalTossableItem.logTosser.RemoveAllFromScene();
			animalTossableItem.logTosser = null;
		}
		
		// A real-time wait, so the delay holds whatever the current time scale.
		yield return StartCoroutine( Utilities.WaitForRealtime( 0.75f ) );
		
		if( animalTossableItem != null )
		{
			animalTossableItem.rigidbody.AddForce( Vector3.down * 20f );
			AudioManager.Singleton.Play(Sounds.Singleton.animalFallSound);
		}
		
		TimeManager.SetGamePlayTime();
		weatherManager.ChangeTime(1);
	}
	
	public void EndPlayback()
	{		
		//Ends playback
		recorder.EndPlayback();
		
		if( slicePlaybackAudioSrc != null )
		{
			slicePlaybackAudioSrc.Stop();
			slicePlaybackAudioSrc.clip = null;
			slicePlaybackAudioSrc = null;
		}
		
		if( bossController != null )
		{
			// Boss levels always show the fail bar and pay no perfect bonus.
			FrozenTimer.singleton.HideFailTimerBar();
			FrozenTimer.singleton.OverrideTimeBarWaitingOnPerfect(false);
		}
		else
		{
			//Show timerbar as green/yellow depending on if the group is flawless or not
			if( GamePlayStats.NumberOfUnsuccessfulCutsThisGroup() == 0 )
			{
				//Claim money for percent of time left and for flawless
				int playerEarnings = recorder.scoreSystem.AddPerfectPercentTimeRemaining( percentTimeLeftAtEndOfGroup );
								
				// A flawless group is paid from the percent saved at finger-up, and the success
				// bar shows that amount.
				FrozenTimer.singleton.HideSuccessTimerBar( playerEarnings );
			}
			else
			{
				FrozenTimer.singleton.HideFailTimerBar();
			}
		}
		
		
		StopCoroutine( "BeginSlowDown" );
		
		TimeManager.SetGamePlayTime();
		weatherManager.ChangeTime(1);
		
		GameCameraManager.Instance.ResetAll();
		
		// Called even when nothing was sliced; its result only picks the explosion sound.
		bool splitActive = LogPoolManager.Instance.ResplitActive();
		if( recorder.LogSliceCount > 0 )
		{
			if( maple )
			{
				AudioManager.Singleton.Play(Sounds.Singleton.splat);
				maple = false;
			}
			else if( splitActive )
			{
				AudioManager.Singleton.Play(Sounds.Singleton.endOfPlaybackExplosion);
			}
		}
		
		if( loopingSlowTime != null )
		{
			loopingSlowTime.Stop();
			BackgroundMusic.Singleton.DuckVolume(false);
			loopingSlowTime = null;
		}
		
		LogMarkedCount = 0;
	}
	
	
	//To Pause
	public void PauseGame()
	{
		
		// Toggles: the first call pauses and the next one resumes.
		if( !isPaused )
		{
			TimeManager.PauseTime();
			
			isPaused = true;	
			iTween.Pause();
			
			//Audio
			if( BackgroundMusic.Singleton != null )
			{
				BackgroundMusic.Singleton.Pause();
			}
			
			// The pause menu is moved to y 0 on pause and back to y 5 on resume.
			pauseMenu.transform.position = new Vector3(pauseMenu.transform.position.x, 
				0,
				pauseMenu.transform.position.z);
			
			pauseInfo.UpdateInfo( recorder.scoreSystem.TotalScore );
			
			// The arithmetic on the mask removes and restores the UI bit correctly only because
			// pause and resume strictly alternate through isPaused.
			uiCamera.cullingMask -= LayerMaskHelper.OnlyIncluding(LayerMask.NameToLayer("UI"));
			Sounds.Singleton.RecordingPhaseEnded();
		}
		//To Resume
		else
		{
			TimeManager.UnPauseTime();
			
			isPaused = false;	
			iTween.Resume();
			
			//Audio
			BackgroundMusic.Singleton.Play();
				
			pauseMenu.transform.position = new Vector3(pauseMenu.transform.position.x, 
				5,
				pauseMenu.transform.position.z);
			
			
			uiCamera.cullingMask += LayerMaskHelper.OnlyIncluding (LayerMask.NameToLayer("UI"));
		}
	}
	
	

	//Tracking for a drawing state
	bool mouseDrawing = false;	//Drawing with mouse
	/// <summary>
	/// KeyCode.None means no Shift key is drawing.
	/// </summary>
	KeyCode keyDrawing = KeyCode.None;
}
