/*
 * Reads text assets out of Unity's Resources folders: the single-file loader returns the asset's
 * text, or an empty string when nothing loads, and the bulk loader returns every TextAsset found
 * under a folder.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceLoader 
{
	public static string LoadXMLFromResources(string fileName)
	{
		return LoadXMLFromResources(fileName, string.Empty);
	}

	public static string LoadXMLFromResources(string fileName, string folderPath)
	{
		string loadString = string.Empty;
		
		// A non-empty folder gets a slash, giving folder/file; an empty one leaves the bare file
		// name.
		if(folderPath != string.Empty)
		{
			folderPath += "/";
		}
		
		TextAsset levelData = Resources.Load(folderPath + fileName) as TextAsset;
		
		if(levelData != null)
		{
			loadString = levelData.text;
		}

		return loadString;
	}
	
	public static TextAsset[] LoadAllXMLFromResources(string folderPath)
	{
		List<TextAsset> loadFiles = new List<TextAsset>();
		
		Object[] loadedObjects = Resources.LoadAll(folderPath, typeof(TextAsset));
		
		for(int i = 0; i < loadedObjects.Length; i++)
		{	
			TextAsset levelData = loadedObjects[i] as TextAsset;
			
			if(levelData != null)
			{
				loadFiles.Add(levelData);
			}
		}
		
		return loadFiles.ToArray();
	}
	
}
