// Stand-in for UnityEngine's SphereCollider (engine not available here).
using System;

namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override bool IsSphere { get { return true; } }

		// Scaled by the largest axis of the transform's scale, as Unity does.
		internal override void Shape(out Vector3 c, Vector3[] axes, out Vector3 half)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			c = WorldPoint(center);
			axes[0] = Vector3.right; axes[1] = Vector3.up; axes[2] = Vector3.forward;
			half = new Vector3(r, r, r);
		}
	}
}
