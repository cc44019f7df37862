/*
 * Picks a logo texture to fit the device screen on Awake, then after a 0.4 s menu-time delay loads
 * LogoScene.
 */
using UnityEngine;
using System.Collections;

public class LoaderScreen : MonoBehaviour {
	
	public GameObject logoPlane;

	void Awake()
	{
		// The iPhone 5 check comes before the 3:2 check, and any other device gets the default
		// logo.
		if(Platforms.platform == Platform.iPhone5)
		{
			logoPlane.renderer.material.mainTexture = (Texture2D)Resources.Load("Logos/logo_screen_iphone5", typeof(Texture2D));
		}
		else if(Utilities.IsiPhone3By2)
		{
			logoPlane.renderer.material.mainTexture = (Texture2D)Resources.Load("Logos/logo_screen_3by2", typeof(Texture2D));
		}
		else
		{
			logoPlane.renderer.material.mainTexture = (Texture2D)Resources.Load("Logos/logo_screen", typeof(Texture2D));
		}
	}
	
	/// <summary>
	/// TimeManager switches to menu time before the wait starts.
	/// </summary>
	IEnumerator Start () {
		TimeManager.SetMenuTime();
		yield return new WaitForSeconds(0.4f);
		Application.LoadLevel ("LogoScene");
	}
}
