using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The screen shown while a level loads: the level's name and the power-ups switched on for it.
/// </summary>
public class GameLoadingScreen : MonoBehaviour {
	public tk2dTextMesh levelNameText;
	public tk2dTextMesh itemsText;		// one active syrup or beard a line

	/// <summary>
	/// Fills the screen and returns how many power-ups it lists; the home base waits longer for
	/// each.
	/// </summary>
	public int Init() {
		LevelDetailsObject level = GlobalStorage.Instance.ActiveLevelDetailsObject;
		List<string> items = new List<string>();
		foreach (InventoryGroupType group in new InventoryGroupType[] { InventoryGroupType.Syrups, InventoryGroupType.Beards }) {
			foreach (InventoryItem item in InventoryManager.Instance.GetActiveInventoryItemsByGroupType(group)) {
				items.Add(item.storeTitle.ToUpper());
			}
		}
		SetText(levelNameText, level != null ? level.Name.ToUpper() : "");
		SetText(itemsText, string.Join("\n", items.ToArray()));
		return items.Count;
	}

	private static void SetText(tk2dTextMesh mesh, string text) {
		if (mesh != null) {
			mesh.text = text;
			mesh.Commit();
		}
	}
}
