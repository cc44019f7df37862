/*
 * Holds the hat kind shown by a child object, and turns strings and inventory types into Hat
 * values. Animal.SetHat shows only the children whose hatType equals the hat it is given.
 */
using UnityEngine;

public class AnimalHat : MonoBehaviour 
{
	#region fields

	#endregion fields

	public Hat hatType;
	
	#region properties
	#endregion properties
	
	#region methods
	//moved here so that it can be shared by both map panel, and AnimalSummary panel
	public static Hat GetHatFromString( string typeString )
	{
		// Stays None when Enum.Parse throws, as it does on null or an unknown name. Case is
		// ignored, so "classy" gives Hat.Classy.
		Hat hatType = Hat.None;
		try
		{
			hatType = (Hat)System.Enum.Parse(typeof (Hat), typeString, true);
		}
		catch{}
		
		return hatType;
	}
	
	public static Hat GetHatFromInventoryType( InventoryType hatType )
	{
		Hat hat = Hat.None;
		if (hatType == InventoryType.HatClassy)
		{
			hat = Hat.Classy;
		}
		else if (hatType == InventoryType.HatSpooky)
		{
			hat = Hat.Spooky;
		}
		else if (hatType == InventoryType.HatPilgrim)
		{
			hat = Hat.Pilgrim;
		}
		else if (hatType == InventoryType.HatHoliday)
		{
			hat = Hat.Holiday;
		}
		else if (hatType == InventoryType.HatScarf)
		{
			hat = Hat.Scarf;
		}
		else if (hatType == InventoryType.HatSnowman)
		{
			hat = Hat.Snowman;
		}
		else if (hatType == InventoryType.HatWarm)
		{
			hat = Hat.Warm;
		}
		
		return hat;
	}
	#endregion methods
}
