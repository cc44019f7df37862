using UnityEngine;

// An extremely simple script for opening the store with a button
public class StoreDemo : MonoBehaviour
{
	public StoreManager store;

	void OnGUI()
	{
		// The button is shown only while the store is closed.
		if(!store.IsOpen && GUILayout.Button("Open the store"))
			store.Open();
	}
}
