/*
 * Overwrites Resources/LevelXMLs/Groups.xml in the data folder with the given text.
 */
using UnityEngine;
using System.IO;

public class FileEditor {
	
	public static void SaveXML(string xml) {
		string filePath = Application.dataPath + "/Resources/LevelXMLs/Groups.xml";
		File.WriteAllText(filePath, xml);
	}
}
