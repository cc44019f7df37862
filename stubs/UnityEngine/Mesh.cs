// Stand-in for UnityEngine's Mesh (engine not available here): vertex, uv and triangle arrays.
namespace UnityEngine
{
	public class Mesh : Object
	{
		internal MeshFilter owner;	// the filter whose own copy this is, if any
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		public Mesh() { }

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			triangles = new int[0];
		}

		internal Mesh Copy()
		{
			Mesh m = new Mesh();
			m.name = name;
			m.vertices = (Vector3[])vertices.Clone();
			m.uv = (Vector2[])uv.Clone();
			m.triangles = (int[])triangles.Clone();
			return m;
		}
	}
}
