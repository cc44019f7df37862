/*
 * Serializable record of one dialog line: speaker, text, tap flag and alternate image index.
 */
using System;

[System.Serializable]
public class DialogData {
	public bool canTap;
	public int altImage;
	
	public string character;
	public string lineContents;
	
	public override string ToString() {
		return "Character:" + character + ", CanTap:" + canTap + ", AltImage" + altImage + ", lineContents:" + lineContents;
	}
}
