using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Physics pushes in the cabin: the burst when the mail arrives knocks back every body near the
/// mailbox.
/// </summary>
public class HomeBaseAccel : MonoBehaviour {
	public static HomeBaseAccel Instance;

	public Transform mailbox;
	public float explosionForce = 250f;
	public float explosionRadius = 1.5f;

	void Awake() {
		Instance = this;
	}

	public void ExplodeMail() {
		HashSet<Rigidbody> pushed = new HashSet<Rigidbody>();
		foreach (Collider c in Physics.OverlapSphere(mailbox.position, explosionRadius)) {
			Rigidbody body = c.attachedRigidbody;
			if (body != null && pushed.Add(body)) {
				body.AddExplosionForce(explosionForce, mailbox.position, explosionRadius, 0.75f);
			}
		}
	}
}
