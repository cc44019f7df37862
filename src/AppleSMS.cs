/*
 * Declares an empty component with no fields or methods.
 */
using UnityEngine;

public class AppleSMS : MonoBehaviour {
	#region fields
	
	#endregion fields
	
	#region properties
	#endregion properties
	
	#region methods
	#endregion methods
}
