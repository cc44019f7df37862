// Stand-in for the PlayHaven ad SDK's content requester component (only the type is used).
using UnityEngine;

public class PlayHavenContentRequester : MonoBehaviour { }
