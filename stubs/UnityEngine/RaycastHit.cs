// Stand-in for UnityEngine's RaycastHit (engine not available here).
namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Vector3 p;
		internal float distance;
		internal Collider c;

		public Vector3 point { get { return p; } }
		public Collider collider { get { return c; } }
		public Transform transform { get { return c != null ? c.transform : null; } }
	}
}
