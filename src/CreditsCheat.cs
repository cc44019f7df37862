/*
 * While the credits are rolling, each click whose ray hits the object named "_Title" increments a
 * click count saved in PlayerPrefs. Once that count passes 20, all levels are unlocked and marked
 * beaten, and the count resets.
 */
using UnityEngine;

public class CreditsCheat : MonoBehaviour 
{
	public DialogCredits credits;

	void Update () 
	{
		if(!credits.isRollingCredits)
			return;
		
		if(Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
				
			if(  Physics.Raycast(ray, out hit))
			{
				if( hit.collider.gameObject.name == "_Title" )
				{
					// The count is stored in PlayerPrefs, so it persists between sessions. A
					// missing key reads as 0, so the 21st hit is the first to exceed 20.
					int numTimesCheatPressed = PlayerPrefs.GetInt ("numTimesCheatPressed");
			
					numTimesCheatPressed++;
					PlayerPrefs.SetInt("numTimesCheatPressed",numTimesCheatPressed);
					if (numTimesCheatPressed > 20)
					{
						WorldsDetailsManager.UnlockAllLevels();
						WorldsDetailsManager.BeatAllLevels();
						Debug.Log("Cheat enabled!");
						PlayerPrefs.SetInt("numTimesCheatPressed",0);
					}
				}
			}
		}
	}
}
