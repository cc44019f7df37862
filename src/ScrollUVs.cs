/*
 * Scrolls this object's material texture sideways at scrollSpeed widths per second, wrapping the
 * offset into 0..1; at 0.5, one cycle takes two seconds.
 */
using UnityEngine;

public class ScrollUVs : MonoBehaviour 
{
	public float scrollSpeed = .5f;
	
	float scrollPosition;
	// a member variable to control the scroll

	Material cloudMat;
	 
	void Start()
	{
		cloudMat = renderer.material;
	}


	void LateUpdate() 
	{
       
    	scrollPosition = scrollPosition + Time.deltaTime * scrollSpeed;
        if (scrollPosition > 1) 
			scrollPosition -= 1;
    	 
		cloudMat.mainTextureScale = Vector2.one;
    	cloudMat.mainTextureOffset = new Vector2(scrollPosition, 0);
	}
}
