// Stand-in for UnityEngine's Joint and FixedJoint (engine not available here).
namespace UnityEngine
{
	public class Joint : Component
	{
		// Null joins the body to the world, which then holds it in place.
		public Rigidbody connectedBody;
	}

	// Keeps its body and connectedBody moving as one rigid body (Physics.Simulate does the work).
	public class FixedJoint : Joint { }
}
