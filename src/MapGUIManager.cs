/*
 * Handles map menu button messages. It zooms into worlds, selects levels by parsing message
 * strings, plays the selected level and shows leaderboards. The currentLevel field tracks the
 * selection: a tap on a new level opens its details, and a tap on the same level again plays it.
 * Activate resets that selection to the recommended next level and the active menu index to
 * menuIndex, and zooming sets the index to 3.
 */
using UnityEngine;

public class MapGUIManager : MonoBehaviour {
	
	public Map map;
	public HomebaseGUIManager homebaseGUIManager;
	public GameObject playButton; 
	public GoalSystemDisplay goalSystemDisplay;
	public int menuIndex = 2;
	
	WorldLevel currentLevel = new WorldLevel(0,0);	
		
	public void Activate ()
	{
		tk2dButton.currentMenuIndex = menuIndex;
		currentLevel = GlobalStorage.Instance.RecommendedNextLevel;
	}
	

	protected void ButtonHit ( string message )
	{
		if( message == "closemap" )
		{
			CloseMap();
		}
		else if( message == "UnZoomMap" )
		{
			Activate();
			map.UnZoomMap();			
		}
		else if( message == "PlayCurrentLevel" )
		{
			AudioManager.Singleton.Play(HomeBaseSounds.Singleton.uiClick);
			PlayCurrentLevel();
		}
		else if( message.StartsWith( "ZoomWorld" ) )
		{			
			AudioManager.Singleton.Play(HomeBaseSounds.Singleton.uiClick);
			//ZoomWorld## - ##=number
			int worldNum = int.Parse( message.Substring( "ZoomWorld".Length ) );
			// The number follows the prefix, so "ZoomWorld12" gives world 12, whose level 1
			// becomes the selection.
			map.ZoomWorld( worldNum );				
			
			currentLevel = new WorldLevel( worldNum, 1 );
			tk2dButton.currentMenuIndex = 3;
		}
		else if( message.StartsWith( "Select" ) )
		{			
			//SelectWorld#:Level#  #Number
			
			int worldNum = int.Parse( message.Substring( "SelectWorld".Length, 1) );
			// The world is a single character at index 11, and the level number starts at index
			// 17. So "SelectWorld3Level12" gives world 3, level 12.
			int levelNum = int.Parse( message.Substring( "SelectWorld".Length + 1 + "Level".Length) );
			
			WorldLevel newLevel = new WorldLevel( worldNum, levelNum );
			
			// A first tap selects the level and opens its details; a second tap on the same level
			// plays it.
			if( newLevel != currentLevel )
			{
				AudioManager.Singleton.Play(HomeBaseSounds.Singleton.uiClick);
				map.OpenMapDetails( worldNum, levelNum );				
				currentLevel = newLevel;
			}
			else
			{
				
				PlayCurrentLevel();
			}
			
		}
		else if( message == "GameCenterForLevel")
		{
			// This local hides the field, so the leaderboard uses the map's current level.
			WorldLevel currentLevel = map.CurrentLevel;
			if( !currentLevel.IsNull() )
			{
				ScoreManager.Singleton.ShowLeaderboardWeek( currentLevel );
			}
		}
	}
	
	public void OpenMap ()
	{
		Activate();
		map.OpenMap();
		goalSystemDisplay.ShowButton();
	}
	
	
	public void CloseMap ()
	{
		map.CloseMap();
		homebaseGUIManager.Activate();
	}
	
	public void HidePlayButton ()
	{
		playButton.transform.position += Vector3.down;
	}
	
	
	void PlayCurrentLevel ()
	{
		this.HidePlayButton();
		map.PlayCurrentLevel();
	}
}
