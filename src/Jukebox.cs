using UnityEngine;

/// <summary>
/// Required on the home base's main object (HomebaseMain); the music itself goes through
/// AudioManager, so it holds nothing.
/// </summary>
public class Jukebox : MonoBehaviour {
}
