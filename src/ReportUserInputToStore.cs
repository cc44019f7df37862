using UnityEngine;

// A simple script to link user input to the StoreManager
// Attach to any UI element that sends OnClick
public class ReportUserInputToStore : MonoBehaviour 
{
	/// <summary>
	/// Name of the StoreManager method to call; it receives this object as its argument.
	/// </summary>
	public string OnClickMethod = "OnClick";
	public void OnClick()
	{
		// No error is raised if StoreManager has no method by that name.
		StoreManager.Instance.SendMessage(OnClickMethod, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
