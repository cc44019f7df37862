/*
 * Keeps one persistent instance that shows native iOS alerts through statically linked functions
 * and reacts when they close. ShowAlertOfType records the alert type and blocks further alerts
 * until AlertViewCanceled or DidDismissWithButtonIndex clears the flag. DidDismissWithButtonIndex
 * parses the button index from its string argument and acts by alert type, adjusting the stored
 * rating countdown, opening the store page or launching Game Center.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class iPhoneUtilities : MonoBehaviour 
{
	private string appStoreURL = "http://itunes.apple.com/us/app/jack-lumber/id"+Utilities.appID.ToString();
	
	public bool alertBeingShown = false;
	public string alertType = string.Empty;
	
	static iPhoneUtilities singleton;
	
	[DllImport ("__Internal")] private static extern void ext_ShowAlert(string type);
	[DllImport ("__Internal")] private static extern void ext_LaunchGameCenter();
	
	public void ShowAlertOfType(string type)
	{
		if(alertBeingShown)
		{
			Debug.Log("An alert is already in progress.");
			return;
		}
		
		// only do if using iOS
		if(Utilities.IsiOS)
		{
			alertBeingShown = true;
			alertType = type;
			
			ext_ShowAlert(type);
		}
	}
	
	public static iPhoneUtilities Singleton
	{
		get
		{
			if(singleton == null)
			{
				singleton = FindObjectOfType(typeof(iPhoneUtilities)) as iPhoneUtilities;
				
				// Creating the object runs Awake, which already adopts it as the singleton and
				// keeps it across scene loads.
				if ( singleton == null )  
				{
					singleton = new GameObject("iPhoneUtilities").AddComponent<iPhoneUtilities>();  
				}
			}
			
			return singleton;
		}
	}
	
	void Awake()
	{
		if( singleton == null )  
		{
	        singleton = this;
	
	        DontDestroyOnLoad( gameObject );
	    } 
		else 
		{
	        // Later copies destroy their whole GameObject, so only the first instance remains.
	        if( singleton != this )
			{
	            Destroy( gameObject );
	            
				return;
	        }
	    }
	}
	
	
	
	public void AlertViewCanceled(string message)
	{
		alertBeingShown = false;
	}
	
	public void DidDismissWithButtonIndex(string message)
	{
		int buttonIndex = int.Parse(message);
		
		switch(alertType)
		{
		case "rate":
			
			switch(buttonIndex)
			{
			//  "Take me there" button
			case 1:
				
				Application.OpenURL(appStoreURL);
				
				PlayerPrefs.SetInt(PrefKeys.numTimesUntilShowRating, Utilities.numTimesUntilShowRating * 2);
				
				break;
			//  "Yes - maybe later" button	
			case 2:
				
				PlayerPrefs.SetInt(PrefKeys.numTimesUntilShowRating, Utilities.numTimesUntilShowRating);
				
				break;
			//  "Never" button
			case 0:
				
				// int.MaxValue puts the countdown out of reach, so the prompt does not return.
				PlayerPrefs.SetInt(PrefKeys.numTimesUntilShowRating, int.MaxValue);
				
				break;
			
			default:
				
				Debug.Log("Unknown index: "+buttonIndex+" for alert type: "+alertType);
				
				break;
			}
						
			break;
			
		case "gcDisabled":
		
			if(buttonIndex == 1)
			{
				ext_LaunchGameCenter();
			}
			
			break;
		
		}
		
		
		alertBeingShown = false;
	}
}
