/*
 * Static helpers shared by the game: real-time waits and delayed destroys, alpha fades, rigidbody
 * and screen-coordinate tweaks, platform flags, word wrapping and scene-load kick-off. The
 * IEnumerator methods do nothing until started with StartCoroutine or yielded from another
 * coroutine, and step once per frame. Platform answers come from Platforms.platform, while some
 * flags return fixed values. Static fields hold app identifiers and the base rating countdown that
 * iPhoneUtilities reads.
 */
using UnityEngine;
using System;
using System.Collections;

public class Utilities : MonoBehaviour 
{
	/// <summary>
	/// Base rating countdown: iPhoneUtilities stores it as is for a later reminder, and doubled to
	/// 40 after opening the store page.
	/// </summary>
	public static int numTimesUntilShowRating = 20;
	
    /// <summary>
    /// Cache pair for IsiOSSlower: Computed marks that Stored already holds the answer.
    /// </summary>
    static bool isIOSSlowerStored;
	static bool isIOSSlowerComputed;

    public static string appVersion = "1.5.5";
	public static string appID = "YOUR_APP_STORE_ID";
	public static string steamID = "YOUR_STEAM_APP_ID";
    public static string FacebookID = "YOUR_FACEBOOK_APP_ID"; 
	public static string TwitterID = "ExampleStudio";
	
	/// <summary>
	/// Returns the first Rigidbody found on t, its parent or its grandparent, checked in that
	/// order, or null when none of those three has one.
	/// </summary>
	public static Rigidbody FindRigidbodyInHeirarchy(Transform t)
	{
		Rigidbody tempRigidbody = null;
			
		if(t.GetComponent<Rigidbody>() != null)
		{
			tempRigidbody = t.rigidbody;
		}
		else if(t.parent.GetComponent<Rigidbody>() != null)
		{
			tempRigidbody = t.parent.rigidbody;
		}
		else if(t.parent.parent.GetComponent<Rigidbody>() != null)
		{
			tempRigidbody = t.parent.parent.rigidbody;
		}
		
		return tempRigidbody;
	}
	
	public static void LoadCustomSceneType(LoaderIntermediate.LoadSceneTypes loadSceneType)
	{
		// Both statics are set before AddComponent, which in Unity runs the new component's Awake
		// immediately, so they are already in place then.
		LoaderIntermediate.realStartLoadTime = Time.realtimeSinceStartup;
		
		GlobalStorage.Instance.LoadSceneType = loadSceneType;
		
		(new GameObject("LoaderIntermediate")).AddComponent<LoaderIntermediate>();
	}
	
	/// <summary>
	/// Counts real time, so the delay still elapses while Time.timeScale is 0; WaitForRealtime
	/// below works the same way.
	/// </summary>
	public static IEnumerator DestroyRealTime(GameObject go, float time)
	{
		float startTime = Time.realtimeSinceStartup;
		
		while(Time.realtimeSinceStartup - startTime < time)
		{
			yield return null;
		}
		
		Destroy(go);
	}
	
	public static void ModifyDrag(Rigidbody r, float drag)
	{
		r.drag = drag;
		
		// Zero drag gives angular drag 0.05; otherwise it is ten times the linear drag, e.g. drag
		// 0.3 gives 3.
		float angularDrag = drag == 0? .05f : (drag * 10);
		
		r.angularDrag = angularDrag;
	}
	
	public static Vector3 InvertYVector3(Vector3 inVec)
	{
		Vector3 returnVec = inVec;
		
		// Flips y against ScreenEx.height, e.g. height 768 and y 100 give 668.
		returnVec.y = ScreenEx.height - inVec.y;
		
		return returnVec;
	}

	public static IEnumerator WaitForRealtime(float waitTime)
	{
		float startTime = Time.realtimeSinceStartup;
		
		while(Time.realtimeSinceStartup - startTime < waitTime)
		{
			yield return null;
		}
	}
	
	/// <summary>
	/// Steps the alpha of both text colours by 0.02 × speed per frame, down toward 0 or up toward
	/// 1, and commits the mesh each frame; a colour within 0.01 of zero, or at least 1, is snapped
	/// to that limit. It ends once both colours have finished, e.g. after about 50 frames at speed
	/// 1.
	/// </summary>
	public static IEnumerator FadeTK2DTextMesh(tk2dTextMesh tm, float speed, bool down)
	{
		bool color1Finished = false;
		bool color2Finished = false;
		
		while(true)
		{
			if(down)
			{
				if(tm.color.a > 0.01f)
				{
					Color newColor = tm.color;
					newColor.a -= (.020f * speed);
					tm.color = newColor;
				}
				else
				{
					Color newColor = tm.color;
					newColor.a = 0f;
					tm.color = newColor;
					
					color1Finished = true;
				}
				
				if(tm.color2.a > 0.01f)
				{
					Color newColor = tm.color2;
					newColor.a -= (.020f * speed);
					tm.color2 = newColor;
				}
				else
				{
					Color newColor = tm.color2;
					newColor.a = 0f;
					tm.color2 = newColor;
					
					color2Finished = true;
				}
			}
			else
			{
				if(tm.color.a < 1f)
				{
					Color newColor = tm.color;
					newColor.a += (.020f * speed);
					tm.color = newColor;
				}				
				else
				{
					Color newColor = tm.color;
					newColor.a = 1f;
					tm.color = newColor;
					
					color1Finished = true;
				}
				
				if(tm.color2.a < 1f)
				{
					Color newColor = tm.color2;
					newColor.a += (.020f * speed);
					tm.color2 = newColor;
				}				
				else
				{
					Color newColor = tm.color2;
					newColor.a = 1f;
					tm.color2 = newColor;
					
					color2Finished = true;
				}
			}
			
			tm.Commit();
			
			if(color1Finished && color2Finished)
			{
				yield break;
			}
			
			yield return null;
		}
		
	}
	
	/// <summary>
	/// Same as FadeTK2DTextMesh but scaled by Time.deltaTime, so speed counts fiftieths of alpha
	/// per second: speed 50 gives a full fade in about one second at any frame rate.
	/// </summary>
	public static IEnumerator FadeTK2DTextMeshWithDeltaTime(tk2dTextMesh tm, float speed, bool down)
	{
		bool color1Finished = false;
		bool color2Finished = false;
		
		while(true)
		{
			if(down)
			{
				if(tm.color.a > 0.01f)
				{
					Color newColor = tm.color;
					newColor.a -= (.020f * speed * Time.deltaTime);
					tm.color = newColor;
				}
				else
				{
					Color newColor = tm.color;
					newColor.a = 0f;
					tm.color = newColor;
					
					color1Finished = true;
				}
				
				if(tm.color2.a > 0.01f)
				{
					Color newColor = tm.color2;
					newColor.a -= (.020f * speed * Time.deltaTime);
					tm.color2 = newColor;
				}
				else
				{
					Color newColor = tm.color2;
					newColor.a = 0f;
					tm.color2 = newColor;
					
					color2Finished = true;
				}
			}
			else
			{
				if(tm.color.a < 1f)
				{
					Color newColor = tm.color;
					newColor.a += (.020f * speed * Time.deltaTime);
					tm.color = newColor;
				}				
				else
				{
					Color newColor = tm.color;
					newColor.a = 1f;
					tm.color = newColor;
					
					color1Finished = true;
				}
				
				if(tm.color2.a < 1f)
				{
					Color newColor = tm.color2;
					newColor.a += (.020f * speed * Time.deltaTime);
					tm.color2 = newColor;
				}				
				else
				{
					Color newColor = tm.color2;
					newColor.a = 1f;
					tm.color2 = newColor;
					
					color2Finished = true;
				}
			}
			
			tm.Commit();
			
			if(color1Finished && color2Finished)
			{
				yield break;
			}
			
			yield return null;
		}
		
	}
	
	/// <summary>
	/// Fading up first enables the renderer and sets alpha to 0. Fading down disables it when done.
	/// Both end exactly at endAlpha; left out, it is 0 fading down and 1 fading up.
	/// </summary>
	public static IEnumerator FadeRenderer(Renderer r, float speed, bool down, float endAlpha = -1f)
	{
		// Any negative endAlpha, including the default -1, picks the direction's usual end value.
		if(endAlpha < 0f) endAlpha = down ? 0f : 1f;
		if(!down)
		{
			r.enabled = true;
			
			Color startZeroAlpha = r.material.color;
			
			startZeroAlpha.a = 0f;
			r.material.color = startZeroAlpha;
		}
		
		while(true)
		{
			if(down)
			{
				// If alpha already starts at or below endAlpha, the first frame snaps to it and
				// hides the renderer.
				if(r.material.color.a > endAlpha)
				{
					Color newColor = r.material.color;
					newColor.a -= (.020f * speed);
					r.material.color = newColor;
				}
				else
				{
					Color newColor = r.material.color;
					newColor.a = endAlpha;
					r.material.color = newColor;
					
					r.enabled = false;
					
					yield break;
				}
			}
			else
			{
				if(r.material.color.a < endAlpha)
				{
					Color newColor = r.material.color;
					newColor.a += (.020f * speed);
					r.material.color = newColor;
				}				
				else
				{
					Color newColor = r.material.color;
					newColor.a = endAlpha;
					r.material.color = newColor;
					
					yield break;
				}
			}
			
			yield return null;
		}
		
	}
	
	public static bool useDORBETOR
	{
		get
		{
			return false;
		}
	}
	
	public static bool IsiOS
	{
        get
        {
            return Platforms.platform == Platform.iPad ||
                    Platforms.platform == Platform.iPhone ||
					Platforms.platform == Platform.iPadRetina ||
                    Platforms.platform == Platform.iPhoneRetina ||
					Platforms.platform == Platform.iPhone5;
        }
	}
	
	public static bool IsiPhone3By2
	{
		get
		{
			return Platforms.platform == Platform.iPhone ||
					Platforms.platform == Platform.iPhoneRetina ||
					Platforms.platform == Platform.iPhone5;
		}
	}
	
	public static bool IsMobile
	{
		get
		{
			return true;
		}
	}
	
	/// <summary>
	/// Computed once and then cached in the two static fields; the answer is always false.
	/// </summary>
	public static bool IsiOSSlower
    {
        get
        {
            // save the result so it's only computed once
			if(isIOSSlowerComputed)
			{
				return isIOSSlowerStored;
			}
			
			isIOSSlowerComputed = true;
			
			isIOSSlowerStored = false;
			
			// return computed variable
            return isIOSSlowerStored;
        }
    }
	
	/// <summary>
	/// Sets the renderer on tr and on each direct child; deeper descendants are left unchanged.
	/// </summary>
	public static void EnableRenderersRecursively(Transform tr, bool enabled)
	{
		tr.renderer.enabled = enabled;
		
		foreach(Transform child in tr)
		{
			child.renderer.enabled = enabled;
		}
	}
	
	/// <summary>
	/// Normalises CRLF to LF and wraps each source line separately: lines up to maxCharsPerLine are
	/// kept whole, while longer ones break at the last space at or before that width, or exactly at
	/// it when there is none. E.g. "the quick brown fox" at width 10 breaks at the space at index
	/// 9, giving "the quick" and "brown fox".
	/// </summary>
	public static string WordWrap(string content, int maxCharsPerLine, int maxLines)
	{
	    int lineCount = 0;
	    string tempStr;
	    string outStr=string.Empty;
	    string[] origStr = content.Trim().Replace("\r\n","\n").Split('\n');
	 
	     for(int i=0;i<origStr.Length;i++)
	     {
	         tempStr=origStr[i].Trim();
	          if(tempStr.Length<=maxCharsPerLine)
	          {
	              outStr+=tempStr+"\n";
	   
				  lineCount++;
	              continue;
	          }	
	         while(tempStr.Length>0)
	          {
	            int subLen=Mathf.Min(maxCharsPerLine,tempStr.Length);
	            int breakIndex=tempStr.LastIndexOf(" ",subLen);
	            // A remainder shorter than the width is taken whole.
	            if((subLen<maxCharsPerLine)||(breakIndex<0))
	             breakIndex=subLen;
	            outStr+=tempStr.Substring(0,breakIndex)+"\n";
	            
				lineCount++;
				
	            tempStr=tempStr.Substring(breakIndex).Trim();
	          } 
	     }
	   outStr = outStr.Trim();
		
		// Too many lines cuts the text to maxLines × maxCharsPerLine characters, newlines
		// included, e.g. 2 × 10 keeps the first 20.
		if(lineCount > maxLines)
		{
			outStr = outStr.Substring(0, Mathf.Clamp(maxLines*maxCharsPerLine, 0, outStr.Length));
		}
	
	 return outStr;
	}
}
