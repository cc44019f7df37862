/*
 * Test view for two transforms. OnGUI prints their positions, up vectors, rotation delta, and each
 * one's angle from its up vector to the other box. Update draws matching debug rays.
 */
using UnityEngine;

public class StraightShotTest : MonoBehaviour {
	
	public Transform boxOne;
	public Transform boxTwo;

void OnGUI()
{
	GUI.Label(new Rect(10,5,100,20),boxOne.position.ToString());
	
	GUI.Label(new Rect(10,20,100,20),boxOne.up.ToString());
	
	GUI.Label(new Rect(10,35,100,20),boxTwo.up.ToString());
		
	GUI.Label (new Rect(10,50,100,20), GetRotationDelta(boxOne,boxTwo).ToString());
	
	Vector3 dir = boxTwo.position - boxOne.position;
	// The two atan2 headings are subtracted without wrapping, so this can range up to 360 rather
	// than 180.
	float ang = Mathf.Abs(Mathf.Atan2(boxOne.up.y,boxOne.up.x) - Mathf.Atan2(dir.y,dir.x) )* Mathf.Rad2Deg;
	
	Vector3 dir1 = boxOne.position - boxTwo.position;
	float ang1 = Mathf.Abs(Mathf.Atan2(boxTwo.up.y,boxTwo.up.x) - Mathf.Atan2(dir1.y,dir1.x) )* Mathf.Rad2Deg;
	
	GUI.Label(new Rect(10,400,100,20),"RED: "+ang.ToString());
	GUI.Label(new Rect(10,415,100,20),"BLUE: "+ang1.ToString());
}
	// Update is called once per frame
	void Update () {
		Debug.DrawRay(boxOne.position,boxOne.up*10,Color.red);
		Debug.DrawRay(boxTwo.position,boxTwo.up*10,Color.blue);
		Debug.DrawRay(boxOne.position,(boxTwo.position - boxOne.position)*15f,Color.cyan);
	}
	private float GetRotationDelta(Transform one, Transform two)
	{
		// For opposite up vectors, such as (0,1) at 90° and (0,-1) at -90°, the difference is 180.
		// Subtracting 180 leaves 0, so 0 means the transforms face opposite ways.
		float rotationDelta = (Mathf.Atan2(one.up.y, one.up.x) - Mathf.Atan2(two.up.y, two.up.x)) * Mathf.Rad2Deg;
		rotationDelta -= 180;
		return Mathf.Abs(rotationDelta);
	}
}
