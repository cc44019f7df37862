/*
 * Handles the cabin's Escape key and the buttons routed to ButtonHit. Escape closes the open
 * overlay in a fixed priority, or exits to the title screen. Exiting covers the screen, logs the
 * cabin exit, then loads the scene one frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomebaseGUIManager : MonoBehaviour{
	public int menuIndex = 1;
	public MapGUIManager mapGUIManager;
	
	public Renderer loadingPlane;
	
	void Awake(){
		Activate();
	}
	
	void Update(){
		// An open store or a showing goal display swallows the key, and mail is checked before the
		// map.
		if(Input.GetKeyUp(KeyCode.Escape) ) {
			if( StoreManager.Instance != null && StoreManager.Instance.IsOpen)
				return;
			else if(MailManager.Instance != null && MailManager.Instance.IsOpen)
				MailManager.Instance.Close();
			else if( GoalSystemDisplay.Instance.IsShowing )
				return;
			else if(Map.Instance.IsOpen) 
				Map.Instance.UnZoomMap();
			else
				ButtonHit("exit");
		}
	}
	
	public void Activate(){
		TimeManager.SetMenuTime();
		tk2dButton.currentMenuIndex = menuIndex;
	}
	
	protected void ButtonHit(string message){
		switch(message){
			case "map":
				mapGUIManager.OpenMap();
			break;
			case "exit":
				loadingPlane.enabled = true;	// show load plane to cover screen
				ResearchManager.Instance.CabinLeave();			// log exit of cabin
				StartCoroutine( WaitFrameAndLoadTitleScreen() );
			break;
		}
	}
	
	private IEnumerator WaitFrameAndLoadTitleScreen()
	{
		yield return null;
		Utilities.LoadCustomSceneType( LoaderIntermediate.LoadSceneTypes.TitleScreen);
	}
	
}
