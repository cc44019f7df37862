using UnityEngine;

/// <summary>
/// Runs in the editor as well, so the value can be set without entering play mode.
/// </summary>
[ExecuteInEditMode]
public class TempTest : MonoBehaviour {
	
	public Vector3 vectorPoint = Vector3.zero;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
}
