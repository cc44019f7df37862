/*
 * Edit-mode helper that, when gizmos are enabled, outlines the launch circle in white and a flat
 * green rectangle around its center, wider when IsSmallScreen is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LevelEditor : MonoBehaviour {

	private bool enableGizmos = false;
	
	public bool EnableGizmos
	{
		get { return enableGizmos; }
		set { enableGizmos = value; }
	}
	
	
	[HideInInspector]
	public float launchDepth;
	[HideInInspector]
	public Vector3 launchCircleCenter;
	[HideInInspector]
	public float launchCircleRadius;
	
	public float launchPosition = 180f;
	public float launchAngle = 90f;
	
	private string resolutionName = string.Empty;	
	public string ResolutionName{
		get{ return resolutionName;	}
		set{ resolutionName = value; }
	}
	
	private bool isSmallScreen = false;
	public bool IsSmallScreen{
		get{ return isSmallScreen; }
		set{ isSmallScreen = value; }
	}
	
	void OnDrawGizmos ()
	{
		if (enableGizmos) {
			Gizmos.color = Color.white;
			Gizmos.DrawWireSphere (launchCircleCenter, launchCircleRadius);
			
			if (!isSmallScreen)
			{
				Gizmos.color = Color.green;
				// Zero depth gives a flat rectangle; only the width differs between the two
				// branches.
				Gizmos.DrawWireCube(launchCircleCenter, new Vector3(4.07641f, 3.057307f, 0));
				
			}
			else
			{
				Gizmos.color = Color.green;
				Gizmos.DrawWireCube(launchCircleCenter, new Vector3(4.58596f, 3.057307f, 0));
			}
		}
	}

	/// <summary>
	/// Angle in degrees from +Y toward +X: 0 gives (0, r), 90 gives (r, 0); z is launchDepth.
	/// </summary>
	private Vector3 GetPositionOnCircle (float angle)
	{
		return new Vector3 (launchCircleRadius * Mathf.Sin (angle * Mathf.Deg2Rad), launchCircleRadius * Mathf.Cos (angle * Mathf.Deg2Rad), launchDepth);
	}

	
}
