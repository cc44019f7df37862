// Stand-in for UnityEngine's MeshFilter (engine not available here).
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		internal Mesh current;

		/// <summary>This filter's own mesh: a new one if none is set, else a copy of the assigned mesh made on first access (as in Unity).</summary>
		public Mesh mesh
		{
			get
			{
				if (current == null || current.owner != this)
				{
					current = current == null ? new Mesh() : current.Copy();
					current.owner = this;
				}
				return current;
			}
			set { current = value; }
		}
	}
}
