using UnityEngine;

/// <summary>
/// Token that slides left along the conveyor and is destroyed when clicked within its screen
/// rectangle.
/// </summary>
public class SpecialRunner : MonoBehaviour {
	
	public Rect specialRect;
	public Texture2D texture2d;
	
	private Transform conveyorEndBelt;
	private Camera cam3d;
    private bool isRunning = true;
	
	// Use this for initialization
	void Start () 
	{
		// Needs objects named exactly "3DCamera" and "ConveyorEndNode" in the scene; without them
		// Start throws.
		cam3d = GameObject.Find("3DCamera").GetComponent<Camera>();
        conveyorEndBelt = GameObject.Find("ConveyorEndNode").transform; 
        isRunning = true;
        renderer.enabled = true;
	}		
		
	// Update is called once per frame
	void Update ()
	{
        if (!isRunning)
        {
            return;
        }

		// Moves 2 units per second, framerate-independent but scaled by timeScale.
		transform.Translate(new Vector3(-2f * Time.deltaTime, 0, 0));
		
		// Past the conveyor end the token is hidden and stopped rather than destroyed.
		if(transform.position.x < conveyorEndBelt.position.x)
        {
            Reset();
        }
		
		// The click area is rebuilt each frame to follow the moving token, padded 30 pixels in
		// total.
		specialRect = BoundsXYToScreenRect(renderer.bounds, cam3d, 30f);
		
		if (Input.GetMouseButtonDown(0))
		{
			CheckClick(Input.mousePosition);		
		}
	}

	/// <summary>
	/// Returns a Rect with Bounds XY points in screen space
	/// </summary>		
	Rect BoundsXYToScreenRect(Bounds bounds, Camera cam, float dialationAmount) 
	{
	    Vector2 min = cam.WorldToScreenPoint(bounds.min);
	    Vector2 max = cam.WorldToScreenPoint(bounds.max);
		
	    // The Y origin is flipped to match Utilities.InvertYVector3 used in CheckClick.
	    return new Rect(min.x - dialationAmount/2, ScreenEx.height - max.y - dialationAmount/2, max.x - min.x + dialationAmount, max.y - min.y + dialationAmount);
	}
		
	void Reset()
    {
        isRunning = false;
        renderer.enabled = false;
    }
		
	void CheckClick(Vector3 mousePos)
	{
		if(specialRect.Contains(Utilities.InvertYVector3(mousePos)))
		{
			Destroy(gameObject);
		}
	}
}
