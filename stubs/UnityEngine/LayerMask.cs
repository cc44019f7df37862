// Stand-in for UnityEngine's LayerMask (engine not available here).
using System;

namespace UnityEngine
{
	public struct LayerMask
	{
		// Unity's built-in layers, then the game's own layers as its project settings would list them.
		static readonly string[] names = {
			"Default", "TransparentFX", "Ignore Raycast", null, "Water", null, null, null,
			"UI", "PauseMenu", "TossableItemStart", "TossableItemOuter", "TossableItemInner", "TossableItemExit",
			"TossableItemInstantComplete", "TossableItemCollider", "3DAboveLine", "3DBelowLine" };

		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}
}
