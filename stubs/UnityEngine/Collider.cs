// Stand-in for UnityEngine's Collider (engine not available here).
using System;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		bool colliderEnabled = true;
		bool trigger;

		public bool enabled { get { return colliderEnabled; } set { colliderEnabled = value; } }
		public bool isTrigger { get { return trigger; } set { trigger = value; } }

		// The body this collider moves with: the nearest Rigidbody on this object or up its parents.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		public Bounds bounds
		{
			get
			{
				Vector3 c, h; Vector3[] ax = new Vector3[3];
				Shape(out c, ax, out h);
				Vector3 e = Vector3.zero;
				for (int k = 0; k < 3; k++) e += new Vector3(Math.Abs(ax[k].x), Math.Abs(ax[k].y), Math.Abs(ax[k].z)) * h[k];
				return new Bounds(c, e * 2f);
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

		// World-space point of a local offset, following the transform's position, rotation and scale.
		internal Vector3 WorldPoint(Vector3 local) { return transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, local); }

		// The collider as an oriented box: world centre, unit axes and half-lengths along them.
		internal abstract void Shape(out Vector3 center, Vector3[] axes, out Vector3 half);

		internal virtual bool IsSphere { get { return false; } }

		// Distance along a unit direction to where the ray enters the shape; false when it misses,
		// is longer than maxDistance, or starts inside (Unity reports no hit then).
		internal bool Raycast(Vector3 o, Vector3 d, float maxDistance, out float dist)
		{
			Vector3 c, h; Vector3[] ax = new Vector3[3];
			Shape(out c, ax, out h);
			dist = 0f;
			Vector3 rel = o - c;
			if (IsSphere)
			{
				float r = h.x, b = Vector3.Dot(rel, d), cc = rel.sqrMagnitude - r * r;
				if (cc <= 0f) return false;
				float disc = b * b - cc;
				if (disc < 0f) return false;
				dist = -b - (float)Math.Sqrt(disc);
				return dist >= 0f && dist <= maxDistance;
			}
			float tin = float.NegativeInfinity, tout = float.PositiveInfinity;
			for (int k = 0; k < 3; k++)
			{
				float ol = Vector3.Dot(rel, ax[k]), dl = Vector3.Dot(d, ax[k]);
				if (Math.Abs(dl) < 1e-9f) { if (ol < -h[k] || ol > h[k]) return false; continue; }
				float t1 = (-h[k] - ol) / dl, t2 = (h[k] - ol) / dl;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				tin = Math.Max(tin, t1); tout = Math.Min(tout, t2);
				if (tin > tout) return false;
			}
			dist = tin;
			return tin > 0f && tin <= maxDistance;
		}

		// Whether two solid shapes touch: boxes by separating axes, spheres by distance.
		internal static bool Overlap(Collider a, Collider b)
		{
			if (b.IsSphere && !a.IsSphere) { Collider t = a; a = b; b = t; }
			Vector3 ca, ha, cb, hb; Vector3[] xa = new Vector3[3], xb = new Vector3[3];
			a.Shape(out ca, xa, out ha); b.Shape(out cb, xb, out hb);
			Vector3 d = cb - ca;
			if (a.IsSphere && b.IsSphere) return d.magnitude <= ha.x + hb.x;
			if (a.IsSphere)
			{
				Vector3 q = cb;
				for (int k = 0; k < 3; k++) q += xb[k] * Mathf.Clamp(Vector3.Dot(ca - cb, xb[k]), -hb[k], hb[k]);
				return (q - ca).magnitude <= ha.x;
			}
			for (int i = 0; i < 15; i++)
			{
				Vector3 n = i < 3 ? xa[i] : i < 6 ? xb[i - 3] : Vector3.Cross(xa[(i - 6) / 3], xb[(i - 6) % 3]);
				if (n.sqrMagnitude < 1e-10f) continue;
				float ra = 0f, rb = 0f;
				for (int k = 0; k < 3; k++) { ra += ha[k] * Math.Abs(Vector3.Dot(xa[k], n)); rb += hb[k] * Math.Abs(Vector3.Dot(xb[k], n)); }
				if (Math.Abs(Vector3.Dot(d, n)) > ra + rb) return false;
			}
			return true;
		}
	}
}
