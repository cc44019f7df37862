using UnityEngine;

public class PanTexture : MonoBehaviour
{
    public float textureOffset = -1;

    // Use this for initialization
    void Start () 
    {	
    }
	
    // Update is called once per frame
    void Update () 
    {
        // A negative offset scrolls the second material without stopping, wrapping every second;
        // otherwise the offset is fixed. The renderer needs at least two materials.
        if ( textureOffset < 0 )
            renderer.materials[1].SetTextureOffset ("_MainTex", new Vector2(Time.time % 1, 0) ); 
        else
            renderer.materials[1].SetTextureOffset ("_MainTex", new Vector2(textureOffset, 0) );
    }
}
