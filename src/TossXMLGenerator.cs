/*
 * Builds an XML document by string concatenation: a data root holding one group element per
 * GroupTossObject, each containing a self-closing toss element per TossObject with its values as
 * attributes. Floats are written in invariant format with a leading zero removed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;


public class TossXMLGenerator : MonoBehaviour {

	public static string GenerateAllGroupTossXML(List<GroupTossObject> groupTossObjList){
		
		string allGroupTossXMLString = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n";
		allGroupTossXMLString += "<data>\n";
		
		foreach (GroupTossObject groupTossObj in groupTossObjList){
			allGroupTossXMLString += GenerateGroupTossXMLStub (groupTossObj);
		}
		
		allGroupTossXMLString += "</data>";
		return allGroupTossXMLString;
	}
		
	private static string GenerateGroupTossXMLStub (GroupTossObject groupTossObj)
	{
		string groupTossXMLString = "  <group id=\"" + groupTossObj.id + "\">\n";
		// A null toss list yields an empty group element.
		if (groupTossObj.tossObjList != null){
			foreach (TossObject tossObj in groupTossObj.tossObjList)
			{
				groupTossXMLString += GenerateTossXMLStub (tossObj);
			}
		}
		groupTossXMLString += "  </group>\n";
		
		return groupTossXMLString;
	}
	
	private static string GenerateTossXMLStub (TossObject tossObj)
	{
		string tossXMLString = "    <toss ";
		
		tossXMLString += GenerateAttributeStub("itemID", tossObj.ItemIndex);
		tossXMLString += GenerateAttributeStub("launchPos", tossObj.LaunchPosition);
		tossXMLString += GenerateAttributeStub("startingItemAngle", tossObj.StartingItemAngle);
		tossXMLString += GenerateAttributeStub("launchAngle", tossObj.LaunchAngle);
		tossXMLString += GenerateAttributeStub("launchForce", tossObj.LaunchForce);
		tossXMLString += GenerateAttributeStub("launchTorque", tossObj.LaunchTorque);
		tossXMLString += GenerateAttributeStub("timeDelay", tossObj.TimeDelay);
		// Optional attributes are omitted at their defaults: percentGravity at 1, multiCutCount at
		// zero or below, animationIndex when negative, specialIndex at zero.
		if(tossObj.PercentGravity != 1f){
			tossXMLString += GenerateAttributeStub("percentGravity", tossObj.PercentGravity);
		}
		if(tossObj.MultiCutCount > 0){
			tossXMLString += GenerateAttributeStub("multiCutCount", tossObj.MultiCutCount);
		}
		if(tossObj.AnimationIndex >=0)
		{
			tossXMLString += GenerateAttributeStub("animationIndex", tossObj.AnimationIndex);
		}
		if(tossObj.SpecialIndex !=0)
		{
			tossXMLString += GenerateAttributeStub("specialIndex", tossObj.SpecialIndex);
		}
				
		// Every attribute stub ends with a space, so the tag closes as " />".
		tossXMLString += "/>\n";

		
		return tossXMLString;
	}
	
	private static string GenerateAttributeStub(string attrName, int attrVal)
	{	
		return GenerateAttributeStub(attrName, ""+attrVal);
	}
	
	private static string GenerateAttributeStub(string attrName, float attrVal)
	{	
		// Uses the invariant number format, so the decimal separator is always a dot.
		string attrValString = attrVal.ToString(CultureInfo.InvariantCulture);
		
		// get rid of the extraneous zero
		if (attrValString.StartsWith("0."))
		{
			// Drops only the first character, e.g. 0.25 becomes .25; negatives such as -0.25 keep
			// their zero because they start with a minus sign.
			attrValString = attrValString.Substring(1, attrValString.Length -1);
		}
		
		return GenerateAttributeStub(attrName, attrValString);
	}
	
	/// <summary>
	/// The value goes in as is, inside double quotes, followed by one space.
	/// </summary>
	private static string GenerateAttributeStub(string attrName, string attrVal)
	{
		return attrName + "=\"" + attrVal + "\" ";
	}
}
