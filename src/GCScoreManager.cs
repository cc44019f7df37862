/*
 * A ScoreManager subclass that overrides nothing, so it behaves exactly as the base.
 */
using UnityEngine;

public class GCScoreManager : ScoreManager
{
}
