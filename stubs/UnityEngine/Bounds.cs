// Stand-in for UnityEngine's Bounds (engine not available here).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Bounds
	{
		Vector3 c, e;

		public Bounds(Vector3 center, Vector3 size) { c = center; e = size * 0.5f; }

		public Vector3 min { get { return c - e; } }
		public Vector3 max { get { return c + e; } }

		/// <summary>
		/// Unlike Unity, where Encapsulate is public, here only this assembly can call it.
		/// </summary>
		internal void Encapsulate(Vector3 p)
		{
			Vector3 lo = min, hi = max;
			lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
			hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
			c = (lo + hi) * 0.5f; e = (hi - lo) * 0.5f;
		}

		internal Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 lo = min, hi = max;
			return new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z));
		}
	}
}
