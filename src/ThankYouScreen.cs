using UnityEngine;

public class ThankYouScreen : MonoBehaviour {

	private bool isComplete;
	public float startingTimeDelay;

	// Use this for initialization
	void Start () 
	{
		isComplete = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Counts down in scaled time, so taps are ignored until the delay runs out and nothing
		// counts down while time scale is 0.
		startingTimeDelay -= Time.deltaTime;
		if(startingTimeDelay<0)
			startingTimeDelay = 0;
		if(startingTimeDelay<=0 && !isComplete)
		{
			if(Input.GetMouseButtonDown(0))
			{
				// Set first so a second click cannot load the level again.
				isComplete = true;
				Application.LoadLevel("LogoScene");
			}
		}
	}
}
