// Stand-in for UnityEngine's Rigidbody (engine not available here).
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag = 0f;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public RigidbodyConstraints constraints = RigidbodyConstraints.None;
		public float maxAngularVelocity = 7f;

		bool kinematic;
		internal Vector3 v, w;
		// Force and Acceleration modes wait for the next physics step; they are kept here as accelerations.
		Vector3 accel, angAccel;
		internal bool sleeping;
		// Pose at the end of the last physics step, so bodies held by a kinematic one can follow it.
		internal Vector3 prevPos;
		internal Quaternion prevRot;
		internal bool hasPrev;

		public Vector3 velocity { get { return v; } set { v = value; sleeping = false; } }
		public Vector3 angularVelocity { get { return w; } set { w = value; sleeping = false; } }

		// A kinematic body keeps no velocity of its own; scripts move it.
		public bool isKinematic
		{
			get { return kinematic; }
			set { kinematic = value; if (value) { v = Vector3.zero; w = Vector3.zero; } }
		}

		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (kinematic) return;
			sleeping = false;
			switch (mode)
			{
				case ForceMode.Force: accel += force / mass; break;
				case ForceMode.Acceleration: accel += force; break;
				case ForceMode.Impulse: v += force / mass; break;
			}
		}

		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.rotation * force, mode); }

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			if (kinematic) return;
			sleeping = false;
			switch (mode)
			{
				case ForceMode.Force: angAccel += InverseInertia(torque); break;
				case ForceMode.Acceleration: angAccel += torque; break;
				case ForceMode.Impulse: w += InverseInertia(torque); break;
			}
		}

		public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddTorque(new Vector3(x, y, z), mode); }

		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddTorque(transform.rotation * torque, mode); }

		// Pushes away from a point below the explosion by upwardsModifier, fading linearly to nothing at
		// the radius (a radius of 0 reaches everywhere). Applied at the centre: no spin.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			float dist = Vector3.Distance(transform.position, explosionPosition);
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float scale = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			Vector3 dir = (transform.position - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
			AddForce(dir * explosionForce * scale, ForceMode.Force);
		}

		public void Sleep() { v = Vector3.zero; w = Vector3.zero; sleeping = true; }
		public void WakeUp() { sleeping = false; }

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			bool any = false; Bounds b = new Bounds();
			foreach (Collider c in GetComponentsInChildren<Collider>())
			{
				if (!c.enabled || c.attachedRigidbody != this) continue;
				Bounds cb = c.bounds;
				if (!any) b = cb; else { b.Encapsulate(cb.min); b.Encapsulate(cb.max); }
				any = true;
			}
			return any ? b.ClosestPoint(position) : transform.position;
		}

		// One physics step of velocity change: pending forces, gravity, drag, spin limit, constraints.
		internal void Accelerate(float dt)
		{
			if (!kinematic && !sleeping)
			{
				v += (accel + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
				v *= Math.Max(0f, 1f - drag * dt);
				w += angAccel * dt;
				w *= Math.Max(0f, 1f - angularDrag * dt);
				if (w.magnitude > maxAngularVelocity) w = w.normalized * maxAngularVelocity;
				v = Physics.Freeze(v, constraints, 1);
				w = Physics.Freeze(w, constraints, 4);
			}
			accel = Vector3.zero; angAccel = Vector3.zero;
		}

		// Principal moments about the body's own axes, from the box that holds its solid colliders
		// (Unity derives them from the collider shapes); (1,1,1) with no collider.
		internal Vector3 Inertia()
		{
			Quaternion inv = Quaternion.Inverse(transform.rotation);
			Vector3 lo = Vector3.zero, hi = Vector3.zero; bool any = false;
			Vector3[] ax = new Vector3[3];
			foreach (Collider c in GetComponentsInChildren<Collider>())
			{
				if (!c.enabled || c.isTrigger || c.attachedRigidbody != this) continue;
				Vector3 center, h;
				c.Shape(out center, ax, out h);
				for (int i = 0; i < 8; i++)
				{
					Vector3 p = inv * (center - transform.position + ax[0] * ((i & 1) == 0 ? -h.x : h.x)
						+ ax[1] * ((i & 2) == 0 ? -h.y : h.y) + ax[2] * ((i & 4) == 0 ? -h.z : h.z));
					if (!any) { lo = p; hi = p; any = true; }
					lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
					hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
				}
			}
			if (!any) return Vector3.one;
			Vector3 s = hi - lo;
			float k = mass / 12f;
			return new Vector3(Math.Max(k * (s.y * s.y + s.z * s.z), 1e-6f), Math.Max(k * (s.x * s.x + s.z * s.z), 1e-6f),
				Math.Max(k * (s.x * s.x + s.y * s.y), 1e-6f));
		}

		// World angular acceleration that a world torque gives.
		Vector3 InverseInertia(Vector3 torque)
		{
			Quaternion q = transform.rotation;
			Vector3 local = Quaternion.Inverse(q) * torque, i = Inertia();
			return q * new Vector3(local.x / i.x, local.y / i.y, local.z / i.z);
		}
	}
}
