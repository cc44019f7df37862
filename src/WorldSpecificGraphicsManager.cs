/*
 * Retextures shared sample materials to match the active level's world when the scene starts, and
 * sets them back to defaults when the application quits. Because sharedMaterial is assigned, every
 * renderer using those materials picks up the change. World 4 borrows the world 3 stump background
 * and the world 1 log and arrow look.
 */
using UnityEngine;

public class WorldSpecificGraphicsManager : MonoBehaviour {
						
	public Renderer logSample, arrowSample, spinnerLogSample;
	public Renderer stumpSample;
	public Renderer logSplitSample;
	
	
	public BackgroundGraphics backgroundGraphics;
	
	
	public void Start() {
		
		// Falls back to world 1 when no active level details object is set.
		int worldNum = 1;
		if(GlobalStorage.Instance.ActiveLevelDetailsObject != null)	
			worldNum = GlobalStorage.Instance.ActiveLevelDetailsObject.WorldNum;
		
		
		// Stump BG
		string stumpBGPath = string.Empty;
		if(!backgroundGraphics.isSolidBackground) {
			if(worldNum == 4)
				// 4th world uses the backgrounds of the 3rd world
				stumpBGPath = "Stump/stump_bg_plane_world" + 3;
			else
				stumpBGPath = "Stump/stump_bg_plane_world" + worldNum;
				
			// Resources.Load returns null for a missing path, in which case the material's texture
			// ends up cleared.
			Texture2D stumpTexture = (Texture2D)Resources.Load(stumpBGPath, typeof(Texture2D)); 
			stumpSample.sharedMaterial.mainTexture = stumpTexture;
		}

		// Log & Arrow
		if(worldNum == 4)
			worldNum = 1;	// 4th world uses the colors of the 1st world
		
		// worldNum has already been remapped, so world 2 loads LogTextures/w2_logTexture and world
		// 4 loads w1.
		string logPath = "LogTextures/w" + worldNum + "_logTexture";
		Texture2D logTexture  = (Texture2D)Resources.Load(logPath, typeof(Texture2D)); 
		logSample.sharedMaterial.mainTexture = logTexture;
		// The split log shares the same texture as the whole log.
		logSplitSample.sharedMaterial.mainTexture = logTexture;
		

		// Spinner Log
		string logSpinnerPath = "LogTextures/spinning_blur_log_w" + worldNum;
		Texture2D logSpinnerTexture = (Texture2D)Resources.Load(logSpinnerPath, typeof(Texture2D));
		// Every material slot on the spinner renderer gets the same blur texture.
		foreach(Material spinnerLogMaterial in spinnerLogSample.sharedMaterials) {
			spinnerLogMaterial.mainTexture = logSpinnerTexture;
		}
		
		// This check runs after the remapping, so only world 3 gets the dark grey tint, 70/255
		// (about 0.27) per channel.
		if(worldNum == 3)
			arrowSample.sharedMaterial.SetColor("_Color", new Color(70.0f/255.0f,70.0f/255.0f,70.0f/255.0f, 1));
		else	
			arrowSample.sharedMaterial.SetColor("_Color", new Color(1,1,1,1));
	}
	
	
	// reset image to default at the end of the application
	void OnApplicationQuit() {
		
		arrowSample.sharedMaterial.SetColor("_Color", new Color(1,1,1,1));
		
		foreach(Material spinnerLogMaterial in spinnerLogSample.sharedMaterials) {
			spinnerLogMaterial.mainTexture = null;
		}
		
		// The log texture is restored to world 1's, while the spinner and stump textures are
		// cleared to null instead.
		Texture2D logTexture  = (Texture2D)Resources.Load("LogTextures/w1_logTexture", typeof(Texture2D)); 
		logSample.sharedMaterial.mainTexture = logTexture;
		if(!backgroundGraphics.isSolidBackground)
			stumpSample.sharedMaterial.mainTexture = null;
	}
}
