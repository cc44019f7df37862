// Stand-in for UnityEngine's Physics (engine not available here).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		const int DefaultRaycastLayers = ~(1 << 2);

		// Pairs of solid colliders that touched at the end of the last step.
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset() { gravity = new Vector3(0f, -9.81f, 0f); touching.Clear(); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = Cast(ray.origin, ray.direction, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return Cast(ray.origin, ray.direction, distance, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) { return Cast(ray.origin, ray.direction, distance, layerMask); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask) { return Cast(origin, direction, distance, layerMask); }

		// Colliders whose world bounds reach into the sphere (Unity 3/4 tested bounds only).
		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, ~0); }

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return Colliders().Where(c => c.enabled && InMask(c, layerMask)
				&& (c.ClosestPointOnBounds(position) - position).magnitude <= radius).ToArray();
		}

		static IEnumerable<Collider> Colliders() { return Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>(); }

		static bool InMask(Component c, int mask) { return (mask & (1 << c.gameObject.layer)) != 0; }

		// Every enabled collider in the mask, triggers included, that the ray enters within distance; nearest first.
		static RaycastHit[] Cast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			Vector3 d = direction.normalized;
			List<RaycastHit> hits = new List<RaycastHit>();
			if (d.sqrMagnitude == 0f) return hits.ToArray();
			foreach (Collider c in Colliders())
			{
				float t;
				if (c.enabled && InMask(c, layerMask) && c.Raycast(origin, d, distance, out t))
					hits.Add(new RaycastHit { p = origin + d * t, distance = t, c = c });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		// Zeroes the axes that constraints freeze; first is 1 for positions, 4 for rotations.
		internal static Vector3 Freeze(Vector3 v, RigidbodyConstraints c, int first)
		{
			int f = (int)c;
			return new Vector3((f & (2 * first)) != 0 ? 0f : v.x, (f & (4 * first)) != 0 ? 0f : v.y, (f & (8 * first)) != 0 ? 0f : v.z);
		}

		// One fixed step: velocities, then motion (jointed bodies as one), then collision messages.
		internal static void Simulate(float dt)
		{
			if (dt <= 0f) return;
			List<Rigidbody> bodies = Object.FindObjectsOfType(typeof(Rigidbody)).Cast<Rigidbody>().ToList();
			foreach (Rigidbody b in bodies) b.Accelerate(dt);

			// Group bodies joined by fixed joints (union-find); a joint with no connected body holds to the world.
			Dictionary<Rigidbody, Rigidbody> parent = bodies.ToDictionary(b => b, b => b);
			Func<Rigidbody, Rigidbody> find = null;
			find = b => parent[b] == b ? b : (parent[b] = find(parent[b]));
			HashSet<Rigidbody> held = new HashSet<Rigidbody>();
			foreach (FixedJoint j in Object.FindObjectsOfType(typeof(FixedJoint)).Cast<FixedJoint>())
			{
				Rigidbody a = j.GetComponent<Rigidbody>();
				if (a == null || !parent.ContainsKey(a)) continue;
				if (j.connectedBody == null) held.Add(a);
				else if (parent.ContainsKey(j.connectedBody)) parent[find(a)] = find(j.connectedBody);
			}

			List<(Rigidbody b, Vector3 p, Quaternion q)> moves = new List<(Rigidbody, Vector3, Quaternion)>();
			foreach (List<Rigidbody> g in bodies.GroupBy(b => find(b)).Select(x => x.ToList()))
				Move(g, g.Any(held.Contains), dt, moves);
			// Parents first, so a moved parent does not carry an already placed child body away.
			foreach (var m in moves.OrderBy(m => Depth(m.b.transform)))
			{
				m.b.transform.position = m.p;
				m.b.transform.rotation = m.q;
			}
			foreach (Rigidbody b in bodies) { b.prevPos = b.transform.position; b.prevRot = b.transform.rotation; b.hasPrev = true; }

			Contacts(b => parent.ContainsKey(b) ? find(b) : b);
		}

		// x with I x = L (Cramer's rule).
		static Vector3 Solve(double[,] I, Vector3 L)
		{
			Func<double[,], double> det = m => m[0, 0] * (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1])
				- m[0, 1] * (m[1, 0] * m[2, 2] - m[1, 2] * m[2, 0]) + m[0, 2] * (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]);
			double d = det(I);
			if (Math.Abs(d) < 1e-12) return Vector3.zero;
			float[] x = new float[3];
			for (int k = 0; k < 3; k++)
			{
				double[,] m = (double[,])I.Clone();
				for (int i = 0; i < 3; i++) m[i, k] = L[i];
				x[k] = (float)(det(m) / d);
			}
			return new Vector3(x[0], x[1], x[2]);
		}

		static int Depth(Transform t) { int n = 0; for (t = t.parent; t != null; t = t.parent) n++; return n; }

		static void Move(List<Rigidbody> g, bool heldByWorld, float dt, List<(Rigidbody, Vector3, Quaternion)> moves)
		{
			Rigidbody kin = g.FirstOrDefault(b => b.isKinematic);
			if (kin != null || heldByWorld)
			{
				// Held in place, or carried along by the kinematic body's own motion since the last step.
				foreach (Rigidbody b in g)
				{
					if (b.isKinematic) continue;
					b.v = Vector3.zero; b.w = Vector3.zero;
					if (kin == null || !kin.hasPrev) continue;
					Quaternion dq = kin.transform.rotation * Quaternion.Inverse(kin.prevRot);
					moves.Add((b, kin.transform.position + dq * (b.transform.position - kin.prevPos), dq * b.transform.rotation));
				}
				return;
			}
			if (g.All(b => b.sleeping)) return;

			Vector3 c, V, W;
			if (g.Count == 1) { c = g[0].transform.position; V = g[0].v; W = g[0].w; }
			else
			{
				// One rigid body: momentum and angular momentum of the members, about their common centre of mass.
				float M = g.Sum(b => b.mass);
				c = Vector3.zero; V = Vector3.zero;
				foreach (Rigidbody b in g) { c += b.transform.position * (b.mass / M); V += b.v * (b.mass / M); }
				double[,] I = new double[3, 3]; Vector3 L = Vector3.zero;
				RigidbodyConstraints frozen = RigidbodyConstraints.None;
				foreach (Rigidbody b in g)
				{
					// World inertia of the member, R diag(Ib) R^T, plus its offset from the centre (parallel axes).
					Vector3 r = b.transform.position - c, ib = b.Inertia();
					Quaternion q = b.transform.rotation;
					Vector3[] ax = { q * Vector3.right, q * Vector3.up, q * Vector3.forward };
					Vector3 wl = Quaternion.Inverse(q) * b.w;
					L += q * Vector3.Scale(ib, wl) + Vector3.Cross(r, b.v - V) * b.mass;
					for (int i = 0; i < 3; i++)
						for (int k = 0; k < 3; k++)
							I[i, k] += ax[0][i] * ax[0][k] * ib.x + ax[1][i] * ax[1][k] * ib.y + ax[2][i] * ax[2][k] * ib.z
								+ b.mass * ((i == k ? r.sqrMagnitude : 0f) - r[i] * r[k]);
					frozen |= b.constraints;
					b.sleeping = false;
				}
				V = Freeze(V, frozen, 1);
				W = Freeze(Solve(I, L), frozen, 4);
			}
			Vector3 c2 = c + V * dt;
			Quaternion spin = Quaternion.AngleAxis(W.magnitude * dt * Mathf.Rad2Deg, W);
			foreach (Rigidbody b in g)
			{
				Vector3 p = c2 + spin * (b.transform.position - c);
				moves.Add((b, p, spin * b.transform.rotation));
				b.v = V + Vector3.Cross(W, p - c2);
				b.w = W;
			}
		}

		// OnCollisionEnter/OnCollisionStay for touching solid colliders where at least one side is a moving
		// body, sent to each side's body object (or collider object) about the other side. Bodies pass
		// through each other: there is no collision response.
		static void Contacts(Func<Rigidbody, Rigidbody> groupOf)
		{
			List<Collider> solid = Colliders().Where(c => c.enabled && !c.isTrigger).ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(GameObject to, string msg, Rigidbody other)> sends = new List<(GameObject, string, Rigidbody)>();
			for (int i = 0; i < solid.Count; i++)
			{
				for (int k = i + 1; k < solid.Count; k++)
				{
					Collider a = solid[i], b = solid[k];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ra == rb) continue;
					if ((ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
					if (ra != null && rb != null && groupOf(ra) == groupOf(rb)) continue;
					if (!Collider.Overlap(a, b)) continue;
					now.Add((a, b));
					string msg = touching.Contains((a, b)) || touching.Contains((b, a)) ? "OnCollisionStay" : "OnCollisionEnter";
					sends.Add((ra != null ? ra.gameObject : a.gameObject, msg, rb));
					sends.Add((rb != null ? rb.gameObject : b.gameObject, msg, ra));
				}
			}
			touching = now;
			foreach (var s in sends)
				if (s.to != null) s.to.SendMessage(s.msg, new Collision(s.other), SendMessageOptions.DontRequireReceiver);
		}
	}
}
