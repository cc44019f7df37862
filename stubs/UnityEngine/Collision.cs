// Stand-in for UnityEngine's Collision (engine not available here).
namespace UnityEngine
{
	// What a collision message tells one side about the other side of the contact.
	public class Collision
	{
		readonly Rigidbody other;

		internal Collision(Rigidbody other) { this.other = other; }

		public Rigidbody rigidbody { get { return other; } }
	}
}
