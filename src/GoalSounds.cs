using UnityEngine;

/// <summary>
/// Clip holder for the goal panel sounds, reached through a static field.
/// </summary>
public class GoalSounds : MonoBehaviour {

	public static GoalSounds Singleton;

	public AudioClip slam;
	public AudioClip[] jackYes;	// one is picked at random, so it needs at least one clip
	public AudioClip swoosh;

	void Awake()
	{
		// The first instance keeps the slot; later ones don't replace it.
		if (Singleton == null)
			Singleton = this;
	}
}
