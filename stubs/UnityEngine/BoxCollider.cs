// Stand-in for UnityEngine's BoxCollider (engine not available here).
using System;

namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		/// <summary>
		/// Properties in Unity, fields here.
		/// </summary>
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override void Shape(out Vector3 c, Vector3[] axes, out Vector3 half)
		{
			Quaternion q = transform.rotation;
			Vector3 s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
			c = WorldPoint(center);
			axes[0] = q * Vector3.right; axes[1] = q * Vector3.up; axes[2] = q * Vector3.forward;
			half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
		}
	}
}
