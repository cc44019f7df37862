using UnityEngine;

public class ForceCursor : MonoBehaviour {

	public Texture2D cursor;
	public Texture2D cursor_blank;
	/// <summary>
	/// Pixel offset inside the cursor texture that marks the click point.
	/// </summary>
	Vector2 hotspot = new Vector2(14, 8);
	bool runOnce = false;
	bool enableCursor = true;
	
	void Update (){ 
		if(!runOnce){

			// On android, we can't check for +nocursor
			if(Utilities.IsMobile) {
				enableCursor = false;
			} else {				
				// Parse command line args to look for +nocursor
				string [] arguments = System.Environment.GetCommandLineArgs();
				for(int i = 0; i < arguments.Length; i++) {
					// Contains also matches any argument that merely includes +nocursor.
					if(arguments[i].Contains("+nocursor")) {
						enableCursor = false;
						break;
					}
				}
			}
			
			if(enableCursor) {
				// Survives scene loads so the focus handler below keeps reapplying the cursor.
				DontDestroyOnLoad(gameObject);
				SetCustomCursor(cursor);
			} else {
				// Setting the blank cursor to handle Mac Retina cursor weirdness
				SetCustomCursor(cursor_blank);
				Destroy(gameObject);
				Debug.Log("disable cursor");
			}
			
			runOnce = true;
		}
	}
	
	void OnApplicationFocus(bool focus) {
		// Focus changes reapply the custom cursor only while it is enabled.
		if(enableCursor) {
			SetCustomCursor(cursor);
		}
	}

	void SetCustomCursor(Texture2D cursor) {
		Cursor.SetCursor(cursor, hotspot, CursorMode.Auto);
	}
}
