/*
 * Fills a speech bubble with one line chosen for the player's progress. Lines come from the
 * JackLines XML resource, parsed once into a static list shared by every instance. Start keeps
 * lines whose level window contains the highest completed level, sorts them, and shows a mandatory
 * line when one sorts first, otherwise a random pick.
 */
using UnityEngine;
using System.Collections.Generic;

public class JackLineSetter : MonoBehaviour {

	public tk2dTextMesh bubbleTextMesh;
	public int maxCharactersPerLine = 25;
	public int maxLines = 6;

	private static List<JackLine> allLines = new List<JackLine>();
	private List<JackLine> filteredLines = new List<JackLine>();
	
	// Use this for initialization
	void Start () {
		if(allLines.Count == 0){
			LoadLines();
		}
		
		GrabAndSetLine();
	}
	
	/// <summary>
	/// Mandatory lines claim their MinLevel slot in file order: a later mandatory line with the
	/// same MinLevel is dropped, and one spanning several levels claims the slot but is itself
	/// dropped. Lines marked pc are skipped; mobile or unmarked ones are kept.
	/// </summary>
	private void LoadLines(){
		TinyXmlReader reader = new TinyXmlReader(ResourceLoader.LoadXMLFromResources("JackLines", ""));
		
		List<string> mandatoryLinesSet = new List<string>();
		
		while(reader.Read()){
			if(reader.tagName == "line" && reader.isOpeningTag){
				JackLine newLine = new JackLine();
				string platform = "";
				
				for(int i = 0; i < reader.attributes.Length; i++){
					string attribute = reader.attributes[i];
					string attributeValue = reader.attributeValues[i];
					
					if(attribute == "minLevel"){
						newLine.MinLevel = new WorldLevel(attributeValue);
					}
					else if(attribute == "maxLevel"){
						newLine.MaxLevel = new WorldLevel(attributeValue);
					}
					else if(attribute == "mandatory"){
						// True only for the value 1; int.Parse throws on non-numeric text.
						newLine.Priority = (int.Parse(attributeValue) == 1);
					}
					else if(attribute == "platform"){
						platform = attributeValue;
					}
				}
				
				newLine.Message = reader.GetContents().Trim();
				
				string levelString = newLine.MinLevel.ToString();
				// A "pc" line, left out below, claims no level slot.
				if(newLine.Priority && platform != "pc"){
					if(mandatoryLinesSet.Contains(levelString)){
						continue;
					}

					// only single level ones get set
					mandatoryLinesSet.Add(levelString);
					if(newLine.MinLevel != newLine.MaxLevel){
						continue;
					}
				}
				
				
				
				if(platform == "mobile"){
					allLines.Add(newLine);
				}
				else if(platform == "pc"){
					continue;
				}
				else{
					allLines.Add(newLine);
				}		
			}
		}
	}
	
	private void GrabAndSetLine(){
		WorldLevel highestCompleted = GlobalStorage.Instance.HighestLevelCompleted;		
		
        foreach (JackLine line in allLines)
	    {
			// check if we've already shown all the priority lines
			if(line.Priority == true && !GlobalStorage.Instance.ShowNewThingsInCabin){
				continue;
			}
			
			// Both bounds are inclusive.
			if(line.MinLevel <= highestCompleted && line.MaxLevel >= highestCompleted){
				filteredLines.Add(line);
			}
		}
		
		filteredLines.Sort();
		
		SetLine();
	}
	
	private void SetLine(){
		JackLine line = null;
		
		if(filteredLines.Count > 0){
			if(filteredLines[0].Priority){
				line = filteredLines[0];
			}
			else{
				// Random.Range with int arguments excludes the upper bound, so any index from 0 to
				// Count-1 can be picked.
				line = filteredLines[Random.Range(0, filteredLines.Count)];
			}
		}
		
		if(line != null){
			bubbleTextMesh.text = Utilities.WordWrap(line.Message, maxCharactersPerLine, maxLines);
			bubbleTextMesh.Commit();
		}
	}
}
