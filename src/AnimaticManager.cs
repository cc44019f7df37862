/*
 * Runs the intro animatic. When the IntroAnimation scene is loaded on its own, it starts at once;
 * otherwise its camera and listener stay off until Init is called. WhiteOut plays the explosion,
 * stops the animation and hands control to MainGameInitManager. If the scene was loaded directly,
 * it first loads GameScene additively.
 */
using UnityEngine;
using System.Collections;

public class AnimaticManager : MonoBehaviour 
{
	public FrameSetter frameSetter;
	public Camera sceneCamera;
	public AudioListener audioListener;
	public AudioClip explosion;
	public GameObject everythingContainer;
	private bool directLoad;
	private bool playingLongVersion;

	private void Awake()
	{
		// Did we load this scene direct?
		if(Application.loadedLevelName == "IntroAnimation")
		{
			directLoad = true;
		}

		if(directLoad == false)
		{
			sceneCamera.enabled = false;
			audioListener.enabled = false;
		}
	}

	// Use this for initialization
	void Start () 
	{
		if(directLoad == true)
		{
			Init(true);
		}
	}

	public void Init(bool startImmediately)
	{
		InternalInit(startImmediately, false);
	}

	/// <summary>
	/// The short version starts the frame setter at frame 110. Only the long version sets
	/// playingLongVersion, which SetupNextScene later uses to clear IsFirstLevelOfSession once.
	/// </summary>
	private void InternalInit(bool startImmediately, bool isShortVersion)
	{
		if(isShortVersion)
		{
			frameSetter.frame = 110;
		}
		else
		{
			playingLongVersion = true;
			frameSetter.frame = 0;
		}
		
		sceneCamera.enabled = true;
		audioListener.enabled = true;

		if(startImmediately)
		{
			frameSetter.Run();
		}
	}

	public void RunFrameSetter()
	{
		frameSetter.Run();
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	public void WhiteOut()
	{
		AudioManager.Singleton.Play(explosion);
		animation.Stop();
		if(directLoad == false)
		{
			SetupNextScene();
		}
		else
		{
			StartCoroutine(OverrideAdditiveLoad());
		}
	}
	
	private void AnimationEnded(int f)
	{
	}

	//ONLY CALLED IF IN TEST MODE
	private IEnumerator OverrideAdditiveLoad()
	{
		Debug.LogWarning("Testing Only Add");
		AsyncOperation async = Application.LoadLevelAdditiveAsync("GameScene");
		yield return async;

		SetupNextScene();
	}

	private void SetupNextScene()
	{
		if(playingLongVersion)
		{
			playingLongVersion= false;
			GlobalStorage.Instance.IsFirstLevelOfSession = false;
		}

		MainGameInitManager init = (MainGameInitManager)FindObjectOfType(typeof(MainGameInitManager));
		init.InitMainGame();
		audioListener.enabled = false;
		// Destroying the container removes the animatic's objects after the main game has been
		// started.
		Destroy(everythingContainer);
	}
}
