/// <summary>
/// Builds layer masks from layer numbers.
/// </summary>
public static class LayerMaskHelper
{
	/// <summary>
	/// The mask holding exactly the given layers, e.g. layers 5 and 8 give (1 << 5) | (1 << 8).
	/// </summary>
	public static int OnlyIncluding(params int[] layers) {
		int mask = 0;
		foreach (int layer in layers) {
			mask |= 1 << layer;
		}
		return mask;
	}
}
