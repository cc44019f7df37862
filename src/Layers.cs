/*
 * Keeps layer names as shared string constants so callers use one spelling, and offers a helper
 * that puts a numeric layer on a transform and everything under it; the helper takes a layer
 * number, not one of these names.
 */
using UnityEngine;

/// <summary>
/// Used so our layers have appropriate names.
/// </summary>
public class Layers {
	public const string _3D = "3D";
	public const string Default = "Default";
	public const string UI = "UI";
	public const string PauseMenu = "PauseMenu";
	public const string BearTruck = "BearTruck";
	public const string _2DLogs = "2DLogs";
	public const string LogInnerTrigger = "LogInnerTrigger";
	public const string LogOuterTrigger = "LogOuterTrigger";
	public const string _3DAboveLine = "3DAboveLine";
	public const string _3DBelowLine = "3DBelowLine";
	public const string TossableItemOuter = "TossableItemOuter";
	public const string TossableItemInner = "TossableItemInner";
	public const string TossableItemStart = "TossableItemStart";
	public const string TossableItemExit = "TossableItemExit";
	public const string TossableItemCollider = "TossableItemCollider";
	public const string TossableItemInstantComplete = "TossableItemInstantComplete";

	//change the layer mask of a gameObject recursively
	public static void ChangeLayersRecursively(Transform trans, int newLayer) {
		trans.gameObject.layer = newLayer;
		// Enumerating a Transform yields only its direct children, so the recursion is what
		// reaches grandchildren and deeper.
		foreach (Transform child in trans) {
			ChangeLayersRecursively (child, newLayer);
		}
	}
}
