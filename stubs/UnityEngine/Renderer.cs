// Stand-in for UnityEngine's Renderer (engine not available here): keeps its materials (instanced per renderer on access, as in Unity) and world bounds; draws nothing.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = new Material[0];

		// A renderer without materials gets a blank one, as missing art does.
		Material[] Slots()
		{
			if (mats == null || mats.Length == 0) mats = new Material[] { new Material() };
			return mats;
		}

		// The material in slot i as this renderer's own copy, made on first access.
		Material Own(int i)
		{
			Material[] m = Slots();
			if (m[i] != null && m[i].owner != this)
			{
				m[i] = new Material(m[i]);
				m[i].owner = this;
			}
			return m[i];
		}

		public Material material { get { return Own(0); } set { Slots()[0] = value; } }
		public Material sharedMaterial { get { return Slots()[0]; } set { Slots()[0] = value; } }
		public Material[] sharedMaterials { get { return (Material[])Slots().Clone(); } set { mats = value; } }

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < Slots().Length; i++) Own(i);
				return (Material[])mats.Clone();
			}
			set { mats = value; }
		}

		/// <summary>World box around the mesh of the object's MeshFilter (a unit cube without one), through the transform.</summary>
		public Bounds bounds
		{
			get
			{
				float[] lo = { -0.5f, -0.5f, -0.5f }, hi = { 0.5f, 0.5f, 0.5f };
				MeshFilter f = GetComponent<MeshFilter>();
				if (f != null && f.current != null && f.current.vertices.Length > 0)
				{
					lo = new float[] { float.MaxValue, float.MaxValue, float.MaxValue };
					hi = new float[] { float.MinValue, float.MinValue, float.MinValue };
					foreach (Vector3 v in f.current.vertices) Grow(lo, hi, v);
				}
				Transform t = transform;
				Vector3 s = t.lossyScale;
				float[] min = { float.MaxValue, float.MaxValue, float.MaxValue }, max = { float.MinValue, float.MinValue, float.MinValue };
				for (int i = 0; i < 8; i++)
				{
					float x = ((i & 1) == 0 ? lo[0] : hi[0]) * s.x, y = ((i & 2) == 0 ? lo[1] : hi[1]) * s.y, z = ((i & 4) == 0 ? lo[2] : hi[2]) * s.z;
					Grow(min, max, t.position + t.right * x + t.up * y + t.forward * z);
				}
				return new Bounds(new Vector3((min[0] + max[0]) / 2, (min[1] + max[1]) / 2, (min[2] + max[2]) / 2),
					new Vector3(max[0] - min[0], max[1] - min[1], max[2] - min[2]));
			}
		}

		static void Grow(float[] min, float[] max, Vector3 v)
		{
			min[0] = MathF.Min(min[0], v.x); min[1] = MathF.Min(min[1], v.y); min[2] = MathF.Min(min[2], v.z);
			max[0] = MathF.Max(max[0], v.x); max[1] = MathF.Max(max[1], v.y); max[2] = MathF.Max(max[2], v.z);
		}
	}
}
