/*
 * Shows the names of the active goals from GoalManager in a fixed set of text meshes, pairing text
 * slot i with goal i and showing a placeholder where the goal is null. Buttons can report a goal's
 * type as achieved or swap completed goals for new ones and redraw.
 */
using UnityEngine;

public class GoalPanel : MonoBehaviour
{
	public tk2dTextMesh[] goalsText;

	private GoalObject[] activeGoals;
	
	
	// Use this for initialization
	void Start () 
	{
		DisplayGoals();
	}

	void DisplayGoals()
	{
		activeGoals = GoalManager.Instance.GetActiveGoalsComplete();
		
		for(int i=0; i<goalsText.Length; i++)
		{
            if (activeGoals[i] != null)
                goalsText[i].text = activeGoals[i].Name;
            else
                goalsText[i].text = "Advance To Unlock More Goals";

			goalsText[i].Commit();
		}
	}
	void RefreshGoals()
	{
		for(int i=0; i<goalsText.Length; i++)
		{
			if(activeGoals[i] != null)
				goalsText[i].text = activeGoals[i].Name;
            else
                goalsText[i].text = "Advance To Unlock More Goals";
			
			goalsText[i].Commit();
		}
	}
	
	public void ButtonHit(string msg)
	{
		if(msg.StartsWith("goal"))
		{
			// For example "goal2" gives 2 and reports the Type of activeGoals[1].
			int goalNum = int.Parse(msg.Substring("goal".Length));
			
			if(activeGoals[goalNum-1] != null)
			{
				GoalManager.Instance.GoalTypeAchieved(activeGoals[goalNum - 1].Type);
			}
		}
		else if(msg == "clearCompleteAndGetNew")
		{
			GoalManager.Instance.ClearCompletedGoalsAndGetNew();
			DisplayGoals();
		}
	}
}
