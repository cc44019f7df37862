/*
 * Keeps the store inventory in a lazily created singleton. First access parses the "main" StoreXML
 * resource into groups, indexes enabled items by InventoryType, asks PurchaseManager for data on
 * cash-priced items, then loads each item's saved state; each step walks what the previous one
 * built. The dictionary and the groups share the same item objects. Public methods look items up
 * by InventoryType and log on unknown keys. Logs live in SaveData, and any item save or log change
 * raises the static InventoryChanged. Getters hand out clones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InventoryManager : MonoBehaviour {
	
	public delegate void InventoryChangedEventHandler();
	public static event InventoryChangedEventHandler InventoryChanged;
	
	/// <summary>
	/// Read from and written to SaveData on every access; the setter floors at zero, so with 10
	/// logs, Logs -= 15 stores 0, then raises InventoryChanged.
	/// </summary>
	public int Logs{
		get{
			return SaveData.GetLogReserve();
		}
		private set{
			int logReserve = Mathf.Max(0, value);
			SaveData.SetLogReserve(logReserve);
						
			if(InventoryChanged != null){
				InventoryChanged();
			}
		}
	}
	
	private static InventoryManager instance;
	public static InventoryManager Instance{
		get{
			// Uses a scene instance if one exists; otherwise it creates a persistent one. Either
			// one is loaded here.
			if(instance == null){
                instance = (InventoryManager) FindObjectOfType(typeof(InventoryManager));
				if(instance == null){
					GameObject container = new GameObject("_InventoryManager");
					instance = container.AddComponent<InventoryManager>();
					
					DontDestroyOnLoad(container);
				}
				instance.Load();
			}
			
			return instance;
		}
	}
	
	/// <summary>
	/// Groups in file order after merging; the dictionary below holds the same item objects,
	/// enabled ones only, keyed by identifier.
	/// </summary>
	private List<InventoryGroup> inventoryGroups = new List<InventoryGroup>();
	private Dictionary<InventoryType, InventoryItem> inventory = new Dictionary<InventoryType, InventoryItem>();
		
	/// <summary>
	/// Destroys a second manager placed in a scene once an instance is already set.
	/// </summary>
	void Awake(){
		if(instance != null && instance != this) {
			Destroy(gameObject);
		}
	}
	
	private void Load(){
		LoadStoreDataFromXML("main");
		RegisterInventoryItems();
		
		LoadStoreDataFromNet();
		LoadUserData();
	}
	
	/// <summary>
	/// Streams the XML tag by tag while tracking the current group and item, so tags must nest as
	/// group, then item, then detail tags. Group titles, item titles and descriptions are trimmed
	/// and uppercased; icons and help text are only trimmed.
	/// </summary>
	private void LoadStoreDataFromXML(string filename){		
		TinyXmlReader reader = new TinyXmlReader(ResourceLoader.LoadXMLFromResources(filename, "StoreXML"));
		
		InventoryGroup inventoryGroup = null;
		InventoryItem inventoryItem = null;
		
		while (reader.Read()){
			if(reader.tagName == "group") {
				
				if(reader.isOpeningTag){
					inventoryGroup = new InventoryGroup();
				}
				else{

                    // At the closing tag the finished group is merged into an earlier group of the
                    // same type, so a type declared twice ends up as one group.
                    InventoryGroup existingGroup = null;
					// merge groups if the InventoryGroupType is the same
                    for (int i = 0; i < inventoryGroups.Count; i++)
                    {
                        if (inventoryGroups[i].GroupType == inventoryGroup.GroupType)
                        {
                            existingGroup = inventoryGroups[i];
                            break;
                        }
                    }
					
					// Existing group
					if (existingGroup != null) {
						existingGroup.Title = inventoryGroup.Title;
						existingGroup.HelpText = inventoryGroup.HelpText;
						existingGroup.hasUniqueItems = inventoryGroup.hasUniqueItems;
						
						// Add new items or update existing items.
						for(int i = 0; i < inventoryGroup.Items.Count; i++){
							// Items are matched by storeIdentifier: a match is replaced in place
							// by a clone, an unmatched one is appended; e.g. old [A, B] merged
							// with new [B', C] gives [A, B', C].
							bool itemUpdated = false;
							
							var newItem = inventoryGroup.Items[i];
							for(int j = 0; j < existingGroup.Items.Count; j++){
								var existingItem = existingGroup.Items[j];
								if(existingItem.storeIdentifier == newItem.storeIdentifier){
									existingGroup.Items[j] = newItem.Clone();
									itemUpdated = true;
									break;
								}
							}
							
							if(!itemUpdated){
								existingGroup.Items.Add(newItem);
							}
						}
					}
					// New group
					else{
						inventoryGroups.Add(inventoryGroup);
					}
				}
		
				// Unrecognised group attributes are ignored; has_unique_items goes through
				// Convert.ToBoolean, which throws on text other than true or false.
				for(int i = 0; i < reader.attributes.Length; i++){
					string attribute = reader.attributes[i];
					string value = reader.attributeValues[i];
					
					if(attribute == "title"){
						inventoryGroup.Title = value.Trim().ToUpper();
					}
					else if(attribute == "id"){
						inventoryGroup.GroupType = InventoryGroup.GetTypeFromString(value);
					}
					else if(attribute == "has_unique_items"){
						inventoryGroup.hasUniqueItems = System.Convert.ToBoolean(value);
					}
				}
			}
			else if(reader.tagName == "help" && reader.isOpeningTag){
				inventoryGroup.HelpText = reader.GetContents().Trim();
			}
			else if(reader.tagName == "item") {
				
				if(reader.isOpeningTag){
					inventoryItem = new InventoryItem();
				}
				else{
					// Disabled items never enter the group; storeGroupType set afterwards still
					// reaches an added item because the list holds the same object.
					if(inventoryItem.storeEnabled){
						inventoryGroup.Items.Add(inventoryItem);
					}
					inventoryItem.storeGroupType = inventoryGroup.GroupType;
				}
				
				for(int i = 0; i < reader.attributes.Length; i++){
					string attribute = reader.attributes[i];
					string value = reader.attributeValues[i];
					
					if(attribute == "id"){
						inventoryItem.storeIdentifier = InventoryItem.GetTypeFromString(value);
					}
				}
			}
			else if(reader.tagName == "game" || reader.tagName == "action" || reader.tagName == "store") {
				
				// when the end tag is encountered we don't need to do anything
				
				for(int i = 0; i < reader.attributes.Length; i++){
					// Attributes on game, action and store tags all configure the current item,
					// whichever of the three carries them; numeric ones throw on text Convert
					// cannot parse.
					string attribute = reader.attributes[i];
					string value = reader.attributeValues[i];
					
					if(attribute == "enabled"){
						inventoryItem.storeEnabled = System.Convert.ToBoolean(value);
					}
					else if(attribute == "min_level"){
						inventoryItem.storeMinLevel = new WorldLevel(value);
					}
					else if(attribute == "min_stars"){
						inventoryItem.storeMinStars = System.Convert.ToInt32(value);
					}
					else if(attribute == "min_storyboard"){
						inventoryItem.storeMinStoryboard = System.Convert.ToInt32(value);
					}
					else if(attribute == "quantity"){
						inventoryItem.storeQuantity = System.Convert.ToInt32(value);
					}
					else if(attribute == "price"){
						inventoryItem.storePrice = System.Convert.ToDouble(value);
					}
					else if(attribute == "price_is_cash"){
						inventoryItem.storePriceIsCash = System.Convert.ToBoolean(value);
					}
					else if(attribute == "can_consume"){
						inventoryItem.storeCanConsume = System.Convert.ToBoolean(value);
					}
					else if(attribute == "can_activate"){
						inventoryItem.storeCanActivate = System.Convert.ToBoolean(value);
					}
				}
				
			}
			else if(reader.tagName == "icon" && reader.isOpeningTag){
				inventoryItem.storeIcon = reader.GetContents().Trim();
			}
			else if(reader.tagName == "icon_locked" && reader.isOpeningTag){
				inventoryItem.storeIconLocked = reader.GetContents().Trim();
			}
			else if(reader.tagName == "title" && reader.isOpeningTag){
				inventoryItem.storeTitle = reader.GetContents().Trim().ToUpper();
			}
			else if(reader.tagName == "title_locked" && reader.isOpeningTag){
				inventoryItem.storeTitleLocked = reader.GetContents().Trim().ToUpper();	
			}
			else if(reader.tagName == "description" && reader.isOpeningTag){
				inventoryItem.storeDescription = reader.GetContents().Trim().ToUpper();
			}
			else if(reader.tagName == "description_locked" && reader.isOpeningTag){
				inventoryItem.storeDescriptionLocked = reader.GetContents().Trim().ToUpper();
			}			
		}
		
		int count = 0;
        foreach (InventoryGroup group in inventoryGroups)
	   	{
			count += group.Items.Count;
		}
	}
	
	// Adds items to the inventory dictionary using InventoryType as the key
	private void RegisterInventoryItems(){
		for(int i = 0; i < inventoryGroups.Count; i++) {
			for(int j = 0; j < inventoryGroups[i].Items.Count; j++) {
				AddToInventory(inventoryGroups[i].Items[j]);
			}
		}
	}
	
	/// <summary>
	/// Collects cash-priced items from the dictionary, so enabled ones only; runs at load and again
	/// on resume.
	/// </summary>
	private void LoadStoreDataFromNet(){
		List<InventoryItem> itemsToUpdate = new List<InventoryItem>();
		foreach(InventoryItem item in inventory.Values){
			if(item.storePriceIsCash){
				itemsToUpdate.Add(item);
			}
		}
		
		PurchaseManager.Singleton.RequestProductData(itemsToUpdate);
	}
	
	private void LoadUserData(){
        foreach (InventoryGroup group in inventoryGroups)
        {
            foreach (InventoryItem item in group.Items)
            {
				item.Load();
			}
		}
	}
	
	/// <summary>
	/// Resets every grouped item; each Clear saves and raises the change event, so listeners fire
	/// once per item. Logs are untouched.
	/// </summary>
	public void ClearUserData(){
        foreach (InventoryGroup group in inventoryGroups)
        {
            foreach (InventoryItem item in group.Items)
            {
				item.Clear();
			}
		}
	}
	
	/// <summary>
	/// Clears the reference, so the next Instance access builds and loads a new manager.
	/// </summary>
	public static void ClearSingleton(){
		if(instance != null){
			Destroy(instance.gameObject);
			instance = null;
		}
	}
	
	/// <summary>
	/// Maps by numeric range: 0–99 Syrups, 100–199 Beards, 200–299 Memorabilia, 1000 and up Logs;
	/// e.g. 150 gives Beards, while 300–999 and negatives give Unset.
	/// </summary>
	public static InventoryGroupType GetInventoryGroupTypeByInventoryType(InventoryType invType){
		int val = (int)invType;
		
		if(val >= 0 && val < 100){
			return InventoryGroupType.Syrups;
		}
		else if(val >= 100 && val < 200){
			return InventoryGroupType.Beards;
		}
		else if(val >= 200 && val < 300){
			return InventoryGroupType.Memorabilia;
		}
		else if(val >= 1000){
			return InventoryGroupType.Logs;
		}
		else{
			return InventoryGroupType.Unset;
		}
	}
	
	/// <summary>
	/// After this, FormattedPrice returns formattedPrice instead of formatting storePrice; the save
	/// raises InventoryChanged.
	/// </summary>
	public void UpdateItem(InventoryType invType, double price, string formattedPrice){
		if(inventory.ContainsKey(invType)){
			InventoryItem invItem = inventory[invType];
			
			invItem.storePrice = price;
			invItem.FormattedPrice = formattedPrice;
			
			invItem.Save();
		}
		else{
			Debug.LogError("InventoryManager: ERROR: No inventory found for key: " + invType.ToString());
		}
	}

	/// <summary>
	/// Log-priced items need Logs of at least the price; the integer part is deducted (200 logs,
	/// price 150 leaves 50), then storeQuantity units are added and the item activated. Cash items
	/// take PurchaseManager.BuyItem's result. Only success forces a disk save and reports to
	/// ResearchManager, so inventory[invType] there is reached only for a known key.
	/// </summary>
	public bool PurchaseItem(InventoryType invType) {
		bool purchaseSuccessful = false;
		
		if(inventory.ContainsKey(invType)){
			InventoryItem invItem = inventory[invType];
			
			if(!invItem.storePriceIsCash){
				if(Logs >= invItem.storePrice){
					Logs -= ((int)invItem.storePrice);
					invItem.Earn(invItem.storeQuantity);
					ActivateItem(invItem.storeIdentifier);
					
					purchaseSuccessful = true;
				}
			}
			else{
				purchaseSuccessful = PurchaseManager.Singleton.BuyItem(invItem);
			}
		}
		else{
			Debug.LogError("InventoryManager: ERROR: No inventory found for key: " + invType.ToString());
		}
		
		if(purchaseSuccessful){
			SaveData.ForceSaveToDisk();
			ResearchManager.Instance.StoreItemBuy(inventory[invType]);
		}
		
		return purchaseSuccessful;
	}
	
	/// <summary>
	/// Reports to ResearchManager and GamePlayStats only when Consume returns true; an unknown key
	/// logs a warning and returns false.
	/// </summary>
	public bool ConsumeItem(InventoryType invType){
		bool consumed = false;
		
		if(inventory.ContainsKey(invType)) {
			consumed = inventory[invType].Consume();
		}
		else{
			Debug.LogWarning("InventoryManager: ERROR: No inventory found for key: " + invType.ToString());
		}
		
		if(consumed){
			ResearchManager.Instance.StoreItemConsume(inventory[invType]);
			GamePlayStats.InventoryConsumed(invType);
		}
		
		return consumed;
	}
	
	public bool CheckItem(InventoryType invType) {
		bool isActivated = false;
		
		if(inventory.ContainsKey(invType)) {
			isActivated = inventory[invType].Activated;
		}
		else{
			Debug.LogWarning("InventoryManager: ERROR: No inventory found for key: " + invType.ToString());
		}
		
		return isActivated;
	}
	
	/// <summary>
	/// Log bundle types credit the log currency by storeQuantity instead of the bundle item's own
	/// count; every other type adds storeQuantity to the item.
	/// </summary>
	public void EarnItem(InventoryType invType) {
		if(inventory.ContainsKey(invType)){
			InventoryItem item = inventory[invType];
			
			switch(invType){
				case InventoryType.LogBundleSmall:
				case InventoryType.LogBundleMedium:
				case InventoryType.LogBundleLarge:
				case InventoryType.LogBundleExtraLarge:
				case InventoryType.LogBundleHuge:
					Logs += item.storeQuantity;
					break;
				default:
					item.Earn(item.storeQuantity);
					break;
			}
		}
		else{
			Debug.LogError("InventoryManager: ERROR: No inventory found for key: " + invType.ToString());
		}
	}
	
	public void EarnItem(InventoryType invType, int amount) {
		if(inventory.ContainsKey(invType)){
			InventoryItem item = inventory[invType];
			
			switch(invType){
				case InventoryType.LogBundleSmall:
				case InventoryType.LogBundleMedium:
				case InventoryType.LogBundleLarge:
				case InventoryType.LogBundleExtraLarge:
				case InventoryType.LogBundleHuge:
					Logs += amount;
					break;
				default:
					item.Earn(amount);
					break;
			}
		}
		else{
			Debug.LogError("InventoryManager: ERROR: No inventory found for key: " + invType.ToString());
		}
	}
	
	public void EarnLogs(int amount) {
		Logs += amount;
	}
	
	/// <summary>
	/// Only enabled items are registered and subscribed to the forwarder. The duplicate test runs
	/// first, so a repeated identifier logs an error and the first item is kept.
	/// </summary>
	private void AddToInventory(InventoryItem item) {
		if(!inventory.ContainsKey(item.storeIdentifier)){
			if(item.storeEnabled){
				item.InventoryItemChanged += OnInventoryChanged;
				inventory.Add(item.storeIdentifier, item);
			}
		}
		else{
			Debug.LogError("InventoryManager: ERROR: Multiple entries for the same key exist: " + item.storeIdentifier);
		}
	}
	
	/// <summary>
	/// Changes to these copies do not alter the manager's groups or item objects.
	/// </summary>
	public List<InventoryGroup> GetInventoryGroups() {
		List<InventoryGroup> invGroups = new List<InventoryGroup>();
		foreach(InventoryGroup invGroup in inventoryGroups) {
			invGroups.Add(invGroup.Clone());
		}
		return invGroups;
	}
	
	/// <summary>
	/// Clone of the first group of that type, or null when there is none.
	/// </summary>
	public InventoryGroup GetInventoryGroupByGroupType(InventoryGroupType invGroupType){
		
		InventoryGroup invGroup = null;
		
        foreach (InventoryGroup group in inventoryGroups)
	    {
            if (group.GroupType == invGroupType)
            {
                invGroup = group.Clone();
                break;
            }
        }
		
		return invGroup;
	}
	
	/// <summary>
	/// Precondition: a group of this type must exist, as the lookup result is dereferenced
	/// directly; the returned items come from that group clone.
	/// </summary>
	public List<InventoryItem> GetActiveInventoryItemsByGroupType(InventoryGroupType invGroupType) {
		List<InventoryItem> activeInventoryItems = new List<InventoryItem>();
		
		InventoryGroup invGroup = GetInventoryGroupByGroupType(invGroupType);
		
		foreach(InventoryItem invItem in invGroup.Items) {
			if(invItem.Activated) {
				activeInventoryItems.Add(invItem);
			}
		}
		
		return activeInventoryItems;
	}
	
	private void OnInventoryChanged(){
		if(InventoryChanged != null){
			InventoryChanged();
		}
	}
	
	/// <summary>
	/// In a group flagged hasUniqueItems every other active item is then switched off, so at most
	/// one stays active. The reference comparison works because the dictionary and the groups hold
	/// the same objects.
	/// </summary>
	public void ActivateItem(InventoryType invType) {
		if(inventory.ContainsKey(invType)){
            InventoryItem activatedItem = inventory[invType];
            activatedItem.Activate();

            foreach (InventoryGroup group in inventoryGroups)
            {
                if (group.GroupType == activatedItem.storeGroupType && group.hasUniqueItems)
                {
                    foreach (InventoryItem inventoryItem in group.Items)
                    {
                        if (inventoryItem != activatedItem)
                        {
                            if (inventoryItem.Activated)
                            {
                                inventoryItem.Deactivate();
                            }
                        }
                    }
                    break;
                }
            }
		}
		else{
			Debug.LogError("InventoryManager: ERROR: No inventory found for key: " + invType.ToString());
		}
	}
	
	public void DeactivateItem(InventoryType invType) {
		if(inventory.ContainsKey(invType)){
			InventoryItem item = inventory[invType];
			item.Deactivate();
		}
		else{
			Debug.LogError("InventoryManager: ERROR: No inventory found for key: " + invType.ToString());
		}
	}
	
	/// <summary>
	/// Returns a clone, or null with an error for an unknown key.
	/// </summary>
	public InventoryItem GetInventoryItem(InventoryType invType) {
		InventoryItem item = null;
		
		if(inventory.ContainsKey(invType)){
			item = inventory[invType].Clone();
		}
		else{
			Debug.LogError("InventoryManager: ERROR: No inventory found for key: " + invType.ToString());
		}
		
		return item;
	}

	public int GetUnreadCount(){
		int unreadCount = 0;
		
        foreach (InventoryItem item in inventory.Values)
        {			
			if(!item.Read && item.Unlocked){
				unreadCount++;
			}
		}
		
		return unreadCount;
	}

	/// <summary>
	/// Counts unlocked log-priced items the player can afford and owns none of; e.g. with 100 logs
	/// an item priced 120 is skipped.
	/// </summary>
	public int GetPurchaseableCount(){
		int purchaseableCount = 0;
		
        foreach (InventoryItem item in inventory.Values)
        {
			if(item.Unlocked){
				if(item.storePriceIsCash){
					continue;
				}
				
				if(item.storePrice > Logs){
					continue;
				}
				
				if(item.Quantity > 0){
					continue;
				}
				
				purchaseableCount++;
			}
		}
		
		return purchaseableCount;
	}
	
	// Handle inventory and store re-synchronization
	// 1. Download Store from Net
	
	private void OnApplicationPause(bool paused) {
		// Only the resume event refreshes cash product data; pausing does nothing.
		if(!paused){
			LoadStoreDataFromNet();
		}
	}
	
}
