using UnityEngine;

/// <summary>
/// Holds an object reference so the asset is tracked.
/// </summary>
public class tk2dResource : ScriptableObject
{
    // For asset tracking
    public Object objectReference;
}
