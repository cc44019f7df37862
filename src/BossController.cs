/*
 * Runs the boss stage. Init registers with InteractionController, darkens the sky and switches to
 * ominous music. Each round, RegisterLog counts logs and RoundStart counts starts; when every log
 * has started, a lightning flash plays. Split triggers and finished pieces are counted: the 16th
 * trigger sets off the final white-out, and when finished pieces reach twice the log count the
 * scene is cleared. FingerUp resets the round after a failed cut, and LevelComplete saves progress
 * and loads the storyboard.
 */
using UnityEngine;
using System.Collections;

public class BossController : MonoBehaviour
{
	[HideInInspector]
	public bool ignoreCustomFail;	
	/// <summary>
	/// Must be assigned before FingerUp, which searches its children.
	/// </summary>
	[HideInInspector]
	public Transform logsContainer;

	public LogTosser logTosser;
	public AudioClip[] evilTreeLaughs;
	public AudioClip finalExplosion;
	public AudioClip lightning;
	public AudioClip ominousMusic;
	public AudioClip[] pineHitSounds;
	Color ominousColor = new Color(0.1f, 0.1f, 0.1f, 1f);
	Color lightningColor = new Color(0.7f, 0.7f, 0.7f, 1f);

	/// <summary>
	/// True from the first RoundStart until the next RegisterLog or FingerUp resets the round.
	/// </summary>
	private bool isRoundStarted = false;
	private int numOfLogs = 0;
	private int currLogCount = 0;
	private int splitPieceFinishCount = 0;
	private int splitTriggerCount = 0;

	private Renderer skyClouds;
	private Renderer background;
	private BackgroundSkies bgskies;

	public void Init()
	{
		InteractionController.singleton.bossController = this;
		InteractionController.singleton.perfectCutCameraEnabled = false;
		splitPieceFinishCount = 0;
		
		EnterOminousMode();
	}
	
	void EnterOminousMode()
	{
		// Requires a ForestExplosionTransition in the scene.
		ForestExplosionTransition fet = (ForestExplosionTransition)FindObjectOfType(typeof(ForestExplosionTransition));
		background = fet.renderer;
		skyClouds = fet.clouds;
		
		bgskies = fet.backgroundSkies;
		
		// All three sky colours are set to ominous, so the sky stays dark whatever mode it
		// switches to.
		bgskies.normalColor = ominousColor;
		bgskies.ominousColor = ominousColor;
		bgskies.lightningColor = ominousColor;
		
		// Ignores time scale, so the fade runs in real time even while gameplay is slowed.
		iTween.ColorTo(skyClouds.gameObject, iTween.Hash("color", ominousColor, "time", 1, "ignoretimescale", true));
		iTween.ColorTo(background.gameObject, iTween.Hash("color", ominousColor, "time", 1, "ignoretimescale", true));
		
		BackgroundMusic bgmusic = GameObject.Find("BackgroundMusic").GetComponent<BackgroundMusic>();
		
		bgmusic.bgMusicSource.clip = ominousMusic;
		bgmusic.bgMusicSource.Play();
	}
	
	/// <summary>
	/// Two bright flashes separated by dark; the awaited real-time waits total 0.3 s, and the last
	/// fade back is not awaited.
	/// </summary>
	IEnumerator Lightning()
	{
		AudioManager.Singleton.Play(lightning);
		iTween.ColorTo(skyClouds.gameObject, iTween.Hash("color", lightningColor, "time", 0.08f, "ignoretimescale", true));
		iTween.ColorTo(background.gameObject, iTween.Hash("color", lightningColor, "time", 0.08f, "ignoretimescale", true));
		yield return StartCoroutine(Utilities.WaitForRealtime(0.08f));

		iTween.ColorTo(skyClouds.gameObject, iTween.Hash("color", ominousColor, "time", 0.08f, "ignoretimescale", true));
		iTween.ColorTo(background.gameObject, iTween.Hash("color", ominousColor, "time", 0.08f, "ignoretimescale", true));
		yield return StartCoroutine(Utilities.WaitForRealtime(0.14f));

		iTween.ColorTo(skyClouds.gameObject, iTween.Hash("color", lightningColor, "time", 0.08f, "ignoretimescale", true));
		iTween.ColorTo(background.gameObject, iTween.Hash("color", lightningColor, "time", 0.08f, "ignoretimescale", true));
		yield return StartCoroutine(Utilities.WaitForRealtime(0.08f));

		iTween.ColorTo(skyClouds.gameObject, iTween.Hash("color", ominousColor, "time", 0.14f, "ignoretimescale", true));
		iTween.ColorTo(background.gameObject, iTween.Hash("color", ominousColor, "time", 0.14f, "ignoretimescale", true));
	}

	public void RegisterLog(TossableItem tossItem)
	{
		// The first registration after a round has started wipes the previous round: after a 2-log
		// round, the first of 4 new logs zeroes the counters and destroys the children, then
		// counting resumes at 1.
		if (isRoundStarted)
		{
			numOfLogs = 0;
			currLogCount = 0;
			splitPieceFinishCount = 0;
			splitTriggerCount = 0;
			foreach (Transform t in transform)
			{
				Destroy(t.gameObject);
			}
			isRoundStarted = false;
		}
		numOfLogs++;
	}

	public void RoundStart(TossableItem tossItem)
	{
		if (!isRoundStarted)
		{
			isRoundStarted = true;
			// Rounds of 1, 2, 4 and 8 logs use laughs 0 to 3; a round of 16 also disables visual
			// messages; any other count uses laugh 0.
			if (numOfLogs == 1)
			{
				AudioManager.Singleton.Play(evilTreeLaughs[0]);
			}
			else if (numOfLogs == 2)
			{
				AudioManager.Singleton.Play(evilTreeLaughs[1]);			
			}
			else if (numOfLogs == 4)
			{
				AudioManager.Singleton.Play(evilTreeLaughs[2]);
			}
			else if (numOfLogs == 8)
			{
				AudioManager.Singleton.Play(evilTreeLaughs[3]);
			}
			else if (numOfLogs == 16)
			{
				VisualMessageManager.Instance.DisableMessages();
				AudioManager.Singleton.Play(evilTreeLaughs[0]);				
			}
			else 
			{
				AudioManager.Singleton.Play(evilTreeLaughs[0]);
			}
		}

		currLogCount++;
		// Lightning fires once every registered log has started, for example on the 4th start of a
		// 4-log round.
		if (currLogCount >= numOfLogs)
		{
			StartCoroutine(Lightning());
		}
	}

	public void SplitTriggered(TossableItem tossItem)
	{
		// Takes over the item's tosser and clears the item's reference to it.
		logTosser = tossItem.logTosser;
		tossItem.logTosser = null;

		splitTriggerCount++;
		
		// The 16th split trigger starts the finale: the white-out fades in from alpha 0 over 0.4
		// s.
		if (splitTriggerCount == 16)
		{
			AudioManager.Singleton.Play(finalExplosion);
			GameObject whiteOut = GameObject.Find("WhiteOut");
			whiteOut.renderer.enabled = true;
			iTween.FadeFrom(whiteOut, iTween.Hash("alpha", 0, "time", 0.40f, "oncompletetarget", this.gameObject, "oncomplete", "WhiteOutComplete"));
			
			logTosser.RemoveAllFromScene();
		}
	}

	IEnumerator WaitFrameAndRemoveAllFromScene()
	{
		yield return null;
		logTosser.RemoveAllFromScene();
	}

	public void SplitPieceFinished()
	{
		splitPieceFinishCount++;
		// Each log yields two pieces, so 4 logs finish at 8; removal waits one frame.
		if (splitPieceFinishCount >= numOfLogs*2)
		{
			StartCoroutine(WaitFrameAndRemoveAllFromScene());
		}
	}

	public bool FingerUp()
	{
		// Returns false and changes nothing when the group has no unsuccessful cuts.
		if (GamePlayStats.NumberOfUnsuccessfulCutsThisGroup() == 0)
		{
			return false;
		}

		AudioManager.Singleton.Play(Sounds.Singleton.specialBarNoVO[0]);
		
		foreach (Transform t in transform)
		{
			Destroy(t.gameObject);
		}
		
		foreach (Transform t in logsContainer)
		{
			// Matches the default name Unity gives an instantiated clone.
			if (t.name == "ExplosionMarkWave(Clone)")
			{
				Destroy(t.gameObject);
			}
		}

		isRoundStarted = false;
		numOfLogs = 0;
		currLogCount = 0;
		splitTriggerCount = 0;
		splitPieceFinishCount = 0;
			
		AudioManager.Singleton.Play(Sounds.Singleton.badSplit);
		
		TossableItem[] items = logsContainer.GetComponentsInChildren<TossableItem>();
		VisualChangeItem vci;
		
		foreach (TossableItem t in items)
		{
			// Completed items are reverted: made non-kinematic, woken, nudged down, un-completed
			// and visually uncut.
			if (t.IsComplete)
			{
				t.rigidbody.isKinematic = false;
				t.rigidbody.WakeUp();
				t.rigidbody.AddForce(Vector3.down * 0.02f, ForceMode.Impulse);
				t.OverrideDisableComplete();
				vci = t.GetComponent<VisualChangeItem>();
				if (vci != null)
				{
					vci.UnCut(t);
				}
			}
		}
		return true;
	}

	public void LevelComplete()
	{
		// Captured before the save calls below.
		bool wasLevelCompleteWithGuideCat = GlobalStorage.Instance.ActiveLevelDetailsObject.IsLevelCompleted();
		
		SaveData.SetRecordLogSplitByWorldLevel(GlobalStorage.Instance.ActiveLevelDetailsObject.WorldLevel, 1);
		GlobalStorage.Instance.ActiveLevelDetailsObject.SetHighscoreAndRetrieveAwardStatus(1);

		GlobalStorage.Instance.HighestLevelCompleted = GlobalStorage.Instance.ActiveLevelDetailsObject.WorldLevel;
		
		// Only when this is the first completion.
		if (wasLevelCompleteWithGuideCat == false)
		{
			GlobalStorage.Instance.IsFirstReturnToHomeBaseSinceCompletingTheGame = true;
			
			WorldsDetailsManager.RefreshAllAwardStatuses();
		}
		
		SaveData.ForceSaveToDisk();
		
		StartCoroutine(WaitAndPlayStoryboard());
	}
	
	IEnumerator WaitAndPlayStoryboard()
	{	
		yield return new WaitForSeconds(0.5f);
		Utilities.LoadCustomSceneType(LoaderIntermediate.LoadSceneTypes.Storyboard5);
	}

	public void WhiteOutComplete()
	{

	}
}
