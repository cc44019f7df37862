using UnityEngine;

/// <summary>
/// Marks the glow lines that a finished log shows; VisualChangeItem switches the component and its
/// renderer on and off. It has no behaviour of its own.
/// </summary>
public class GlowLine : MonoBehaviour {
}
