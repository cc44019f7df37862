/*
 * Holds one store group: its type, title, help text, items, and a flag that InventoryManager uses
 * to keep at most one item active in the group.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class InventoryGroup {
	
	public InventoryGroupType GroupType = InventoryGroupType.Unset;
	public string Title = string.Empty;
	public string HelpText = string.Empty;
	public List<InventoryItem> Items = new List<InventoryItem>();
	
	public bool hasUniqueItems = false;
	
	/// <summary>
	/// Case-insensitive parse; any string Enum.Parse rejects, including null or empty, yields
	/// Unset.
	/// </summary>
	public static InventoryGroupType GetTypeFromString(string typeString){
		InventoryGroupType type = InventoryGroupType.Unset;
		
		try {
			type = (InventoryGroupType)Enum.Parse(typeof(InventoryGroupType), typeString, true);
		}
		catch {
		}
		
		return type;
	}
	
	/// <summary>
	/// Deep copy: the list is new and each item is cloned, so edits to the copy do not reach the
	/// original's items.
	/// </summary>
	public InventoryGroup Clone(){
		InventoryGroup newInventoryGroup = new InventoryGroup();
		
		newInventoryGroup.GroupType = this.GroupType;
		newInventoryGroup.Title = this.Title;
		newInventoryGroup.HelpText = this.HelpText;
		newInventoryGroup.Items = new List<InventoryItem>();
		newInventoryGroup.hasUniqueItems = this.hasUniqueItems;
		
		foreach(InventoryItem item in Items){
			newInventoryGroup.Items.Add(item.Clone());
		}
		
		return newInventoryGroup;
	}
	
}
