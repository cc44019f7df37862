using UnityEngine;

public class AnimalSummaryList : MonoBehaviour 
{
	//we reference each world in game with a list of GameObjects as to not confuse programmers with the sheer number of animals
	public GameObject[] world1AnimalList;
	public GameObject[] world2AnimalList;
	public GameObject[] world3AnimalList;
	public GameObject[] world4AnimalList;

	/// <summary>
	/// Worlds 1 to 4 only; any other number returns null.
	/// </summary>
	public GameObject[] GetWorldList( int worldNum )
	{
		if (worldNum == 1)
			return world1AnimalList;
		else if (worldNum == 2)
			return world2AnimalList;
		else if (worldNum == 3)
			return world3AnimalList;
		else if (worldNum == 4)
			return world4AnimalList;
		
		return null;
	}

}
