/*
 * Picks one of three background texture sets from the active level's world number and applies it
 * to renderers chosen by the solid-background flag. Awake sets that flag from the device check and
 * hides the sky outside the game scene. Start then loads the textures, and SwapBackgroundMesh
 * replaces the main background's mesh only when the flag is off. bgNum keeps its value between
 * calls, so without active level details the previous index (initially 0) is reused.
 */
using UnityEngine;

public class BackgroundGraphics : MonoBehaviour {
	string[] bgFileNames = new string[] {"BackgroundValley", "BackgroundRainforest", "BackgroundMountain"}; 
	public Renderer background1, backgroundTrees, solidBackground;
	
	int bgNum;
	public bool isGameScene, isSolidBackground;
	
	public BackgroundSkies backgroundSkies;	
	
	
	void Awake()
	{
        isSolidBackground = Utilities.IsiOSSlower;
				
		if (!isGameScene && isSolidBackground) {
			backgroundSkies.enabled = false;
			backgroundSkies.renderer.enabled = false;
		}
	}
	
	void Start()
	{
		SetBackgroundGraphics();
	}
	
	public void SetBackgroundGraphics()
	{
		if (GlobalStorage.Instance.ActiveLevelDetailsObject != null) {
			// WorldNum counts from 1, so world 2 gives index 1; the clamp maps world 0 to index 0
			// and world 5 to index 2.
			bgNum = GlobalStorage.Instance.ActiveLevelDetailsObject.WorldNum - 1;
			bgNum = Mathf.Clamp(bgNum, 0, bgFileNames.Length-1);
		}
		
		string fileName = bgFileNames[bgNum];
		
		if (isSolidBackground) {
			solidBackground.material.mainTexture = Resources.Load("Backgrounds/"+fileName+"_OPAQUE" , typeof(Texture2D)) as Texture2D;
			if(backgroundTrees != null) {
				backgroundTrees.material.mainTexture = Resources.Load("Backgrounds/"+fileName+"Trees" , typeof(Texture2D)) as Texture2D;
			}
		}
		else {
			background1.material.mainTexture = Resources.Load("Backgrounds/"+fileName , typeof(Texture2D)) as Texture2D;
			if(backgroundTrees != null) {
				backgroundTrees.material.mainTexture = Resources.Load("Backgrounds/"+fileName+"Trees" , typeof(Texture2D)) as Texture2D;
			}
		}
	
	}
	
	public void SwapBackgroundMesh()
	{
		if (!isSolidBackground) {
			if (GlobalStorage.Instance.ActiveLevelDetailsObject != null) {
				bgNum = GlobalStorage.Instance.ActiveLevelDetailsObject.WorldNum - 1;
				bgNum = Mathf.Clamp(bgNum, 0, bgFileNames.Length-1);
			}
			
			MeshFilter mf = background1.GetComponent<MeshFilter>();
			// The mesh name uses bgNum + 1, so index 2 loads the mesh ending in "_world_3".
			mf.mesh = Resources.Load("Backgrounds/simplePlane-Z_bg_world_"+(bgNum + 1) , typeof(Mesh)) as Mesh;
		}	
	}
}
