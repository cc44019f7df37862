/*
 * Fills the map's level-details panel for a chosen level: its name, wrapped description, best
 * score or completion text, the next medal's score and ribbon, and a clickable animal portrait.
 * Start records where the score and award rows sit. Each UpdateLevelDetailsDisplay call restores
 * those positions before deciding which row to hide or centre, so showing several levels in turn
 * doesn't pile up layout changes.
 */
using UnityEngine;
using System.Collections;

public class LevelDetailsMap : MonoBehaviour {
	
	public GameObject playButton;
	public GameObject gcButton;
	
	public tk2dTextMesh levelNameText;
	public tk2dTextMesh levelDescriptionText;
	
	public tk2dTextMesh highScoreText;
	
	public Transform nextAwardParent;
	public tk2dTextMesh scoreToNextAward;
	public tk2dSprite smallRibbon; 
	public Transform animalPicturePlaceholder;
	
	private Vector3 highscoreOrigin;
	private Vector3 nextAwardOrigin;
	
	public AnimalSummaryList animalList;
	
	/// <summary>
	/// The gcButton object is destroyed as soon as the panel wakes, so it is never shown.
	/// </summary>
	void Awake(){
		Destroy( gcButton.gameObject );
	}
	
	void Start(){
		highscoreOrigin = highScoreText.transform.localPosition;
		nextAwardOrigin = nextAwardParent.transform.localPosition;
		
		Hashtable htable = new Hashtable();
		htable.Add("amount", Vector3.forward * 0.005f);
		htable.Add("looptype", iTween.LoopType.pingPong);
		htable.Add("time", 0.5f);
		htable.Add("ignoretimescale", true);
		htable.Add("easetype", iTween.EaseType.easeInOutQuad);
		// Rocks the play button back and forth about its z axis without end, ignoring time scale.
		iTween.RotateBy(playButton, htable);
		
	}
	
	public void UpdateLevelDetailsDisplay( LevelDetailsObject levelDetailsObj )
	{
		// Fill in level display for the given level
		if(levelDetailsObj.WorldNum == 4)
			levelNameText.text = levelDetailsObj.Name;
		else {
			// No need to print out the level number since it's visible on the map screen
			levelNameText.text = levelDetailsObj.Name;
		}
		levelNameText.text = levelNameText.text.ToUpper();
		levelNameText.Commit();
		
		// Only 46 or 36 can reach the wrap call, because the starting value of 10 is always
		// overwritten.
		int wrapLength = 10;
		if(Platforms.platform == Platform.iPhone5)
			wrapLength = 46;
		else if(Platforms.platform == Platform.Standalone)
			wrapLength = 46;
		else
			wrapLength = 36;
		
		levelDescriptionText.text = Utilities.WordWrap( levelDetailsObj.Description, wrapLength, 2 );
		levelDescriptionText.Commit();
		
		bool isLevelPassed = levelDetailsObj.IsPassed();
		bool isWorld4 = (levelDetailsObj.WorldNum == 4);
		
		// This reads as (passed and not world 4) or infinite. A passed world-4 level shows
		// COMPLETED!, while an unpassed level's text is hidden further down.
		if( isLevelPassed && !isWorld4 || levelDetailsObj.IsInfinite )
		{
			highScoreText.text = "BEST: " + levelDetailsObj.Highscore;
			highScoreText.Commit();
			
			highScoreText.gameObject.SetActive(true);
		}
		else
		{
			highScoreText.text = "COMPLETED!";
			highScoreText.Commit();
			
			highScoreText.gameObject.SetActive(true);
		}
		
		nextAwardParent.gameObject.SetActive(true);
		highScoreText.gameObject.SetActive(true);
		
		nextAwardParent.transform.localPosition = nextAwardOrigin;
		highScoreText.transform.localPosition = highscoreOrigin;
		
		// Depending on award status, hide or show ribbon and highscore
		LevelDetailsObject.AwardStatuses highestPossibleMedal = LevelDetailsObject.GetHighestPossibleMedal();
		// At the top medal, or for an infinite level, the award row is hidden and the score row is
		// centred. With no medal the reverse happens.
		if( levelDetailsObj.AwardStatus == highestPossibleMedal || levelDetailsObj.IsInfinite )
		{
			nextAwardParent.gameObject.SetActive(false);
			highScoreText.transform.localPosition = Vector3.zero;
		}
		else if( levelDetailsObj.AwardStatus == LevelDetailsObject.AwardStatuses.None )
		{
			nextAwardParent.transform.localPosition = Vector3.zero;
			highScoreText.gameObject.SetActive(false);
		}
			
		
		// Fill in information about the next award medal
		LevelDetailsObject.AwardStatuses nextStatus = levelDetailsObj.GetNextAwardStatus();
		// Example: Gold with Plaidinum disabled gives a next status of None and a threshold of -1,
		// but in that case the award row was already hidden above.
		int unlockThreshold = levelDetailsObj.GetThreshold( nextStatus );
		
		if( isWorld4 )
		{
			scoreToNextAward.text = "COMPLETE FOR";
			nextStatus = LevelDetailsObject.AwardStatuses.Gold;
		}
		else
		{
			scoreToNextAward.text = unlockThreshold +" FOR";
		}
		scoreToNextAward.Commit();			
		
		string awardName = LevelDetailsObject.GetSpriteNameForStatus( nextStatus );
		smallRibbon.spriteId = smallRibbon.GetSpriteIdByName( awardName );
		
		if (animalPicturePlaceholder.childCount > 0)
			GameObject.Destroy(animalPicturePlaceholder.GetChild(0).gameObject);
		
		if(!levelDetailsObj.IsInfinite) { 
			Animal animal = null;
			// LevelNum is one-based, so level 1 selects index 0 of the world's prefab list.
			GameObject prefab = animalList.GetWorldList(levelDetailsObj.WorldNum)[levelDetailsObj.LevelNum - 1];
			
			GameObject instance = (GameObject)Instantiate(Resources.Load("AnimalSummary/" + prefab.name + "Summary"));
			
			instance.name = "Hello";
			instance.transform.localPosition = Vector3.zero;
			animal = instance.GetComponent<Animal>();
			animal.destroySharedTextureOnDestroy = false;
			
			// Setting the parent keeps the world position, so the prefab's local offset is saved
			// here and restored after reparenting.
			Vector3 oldPos = animal.transform.localPosition;
			
			if( levelDetailsObj.WorldNum != 4 )
				animal.SetSashBasedOnAwardStatus( levelDetailsObj.AwardStatus );
			
			animal.transform.parent = animalPicturePlaceholder;
			animal.transform.localPosition = oldPos;
			animal.gameObject.AddComponent<tk2dButton>();
			tk2dButton animalButton = animal.gameObject.GetComponent<tk2dButton>();
			
			// Uses the interaction controller's UI camera if there is one, otherwise the home base
			// scene camera; if neither exists, viewCamera is not set here.
			if(InteractionController.singleton)
				animalButton.viewCamera = InteractionController.singleton.uiCamera;
			else if( HomebaseMain.Instance )
				animalButton.viewCamera = HomebaseMain.Instance.sceneCam;
			
			animalButton.targetObject = animal.gameObject;
			animalButton.messageName = "clickAnimal";
		}
	}
}
