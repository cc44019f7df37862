/*
 * Swaps the plane's material to an opaque unlit shader, taken from the first scene controller
 * found in order, and tints it dark grey.
 */
using UnityEngine;

public class FadePlaneOptimization : MonoBehaviour
{
	private Shader opaqueShader;
	
	void Start()
	{
		if(!Utilities.IsMobile){
			return;
		}
	}
	
	void OpaqueifyFadePlane(){
		if(InteractionController.singleton){
			opaqueShader = InteractionController.singleton.opaqueUnlitShader;
		} else if(HomebaseMain.Instance) {
			opaqueShader = HomebaseMain.Instance.opaqueUnlitShader;
		
		} else if(TitleScreen.Instance){
			opaqueShader = TitleScreen.Instance.opaqueUnlitShader;
		
		} else {
		}
		
        renderer.material.shader = opaqueShader;
		// Each channel is 50/255, about 0.196, with alpha 1.
		renderer.material.color = new Color(50f/255f,50f/255f,50f/255f,1);
	}
}
