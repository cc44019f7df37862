/// <summary>
/// Store groups; the names are the group ids of the store XML.
/// </summary>
public enum InventoryGroupType { Unset, Syrups, Beards, Memorabilia, Logs, Hats }
