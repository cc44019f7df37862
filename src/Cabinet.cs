using System;
using UnityEngine;

/// <summary>
/// The cabin shelf: each child named after an InventoryType shows while the player owns that item.
/// </summary>
public class Cabinet : MonoBehaviour {

	public void UpdateCabinet() {
		foreach (Transform child in transform) {
			InventoryType type;
			if (Enum.TryParse(child.name, true, out type)) {
				InventoryItem item = InventoryManager.Instance.GetInventoryItem(type);
				child.gameObject.SetActive(item != null && item.Quantity > 0);
			}
		}
	}
}
