/*
 * Describes one store item: catalog fields (store*) filled from XML, plus the player's activation
 * flag and quantity. Load reads those two from SaveData once, and every mutating method writes
 * them back through Save. Save then raises InventoryItemChanged, which InventoryManager forwards
 * as its own change event. Unlocked combines level, storyboard and star requirements read from
 * global state.
 */
using UnityEngine;
using System;

public class InventoryItem {
	
	public delegate void InventoryItemChangedEventHandler();
	public event InventoryItemChangedEventHandler InventoryItemChanged;
	
	public InventoryGroupType storeGroupType = InventoryGroupType.Unset;
	public InventoryType storeIdentifier = InventoryType.Unset;
	public string storeIcon = string.Empty;
	public string storeIconLocked = string.Empty;
	public string storeTitle = string.Empty;
	public string storeTitleLocked = string.Empty;
	public string storeDescription = string.Empty;
	public string storeDescriptionLocked = string.Empty;
	
	public bool storeEnabled = false;
	public WorldLevel storeMinLevel = new WorldLevel(0,0);
	public int storeMinStars = 0;
	public int storeMinStoryboard = 0;
	public int storeQuantity = 0;
	public double storePrice = 0.0;
	public bool storePriceIsCash = false;
	public bool storeCanConsume = false;
	public bool storeCanActivate = false;
	
	private string storePriceFormatted = string.Empty;
	
	private bool userActivated = false;
	private int userQuantity = 0;
	
	private bool loadedFromDisk = false;
	
	/// <summary>
	/// Prefers a string set through the setter; otherwise formats storePrice, e.g. 0.99 cash gives
	/// "$0.99" and 149.6 logs gives "150", since F0 rounds.
	/// </summary>
	public string FormattedPrice{
		get{
			if(string.IsNullOrEmpty(storePriceFormatted)){
				return string.Format(storePriceIsCash ? "${0:F2}" : "{0:F0}", storePrice);
			}
			else{
				return storePriceFormatted;
			}
		}
		set{
			storePriceFormatted = value;
		}
	}
	
	/// <summary>
	/// True only for an activatable item the player switched on and still holds at least one of.
	/// </summary>
	public bool Activated{
		get{ return (storeCanActivate && userActivated && (userQuantity > 0));	}
	}

	/// <summary>
	/// Each requirement is tested only when set (min level not null, storyboard or stars above
	/// zero), and every tested one must hold; e.g. storeMinStars 30 with 25 stars earned leaves the
	/// item locked.
	/// </summary>
	public bool Unlocked{
		get{
			bool requirementsMet = true;
			if(!storeMinLevel.IsNull()){
				requirementsMet &= GlobalStorage.Instance.HighestLevelCompleted >= storeMinLevel;
			}
			if(storeMinStoryboard > 0){
				requirementsMet &= GlobalStorage.Instance.WasStoryboardWatched(storeMinStoryboard);
			}
			if(storeMinStars > 0){
				requirementsMet &= (storeMinStars <= WorldsDetailsManager.GetTotalStarCount()); 
			}
			return requirementsMet;
		}
	}
	
	public int Quantity{
		get{ return userQuantity;}
	}
	
	public bool Read{
		get{ return SaveData.GetInventoryRead(this); }
	}
	
	public static InventoryType GetTypeFromString(string typeString){
		InventoryType type = InventoryType.Unset;
		
		try {
			type = (InventoryType)Enum.Parse(typeof(InventoryType), typeString, true);
		}
		catch {
		}
		
		return type;
	}
	
	/// <summary>
	/// Reads saved state only on the first call; Clone copies the flag too, so a clone of a loaded
	/// item never reloads.
	/// </summary>
	public void Load(){
		if (!loadedFromDisk) {
			userActivated = SaveData.GetInventoryActivated(this);
			userQuantity = SaveData.GetInventoryQuantity(this);
			
			loadedFromDisk = true;
		}
		else {
		}
	}
	
	/// <summary>
	/// Persists both user values before notifying, so listeners reading SaveData find the new
	/// values.
	/// </summary>
	public void Save(){
		SaveData.SetInventoryActivated(this);
		SaveData.SetInventoryQuantity(this);
		
		if(InventoryItemChanged != null){
			InventoryItemChanged();
		}
	}
	
	public void Clear(){
		userActivated = false;
		userQuantity = 0;
		Save();
	}
	
	/// <summary>
	/// No bounds check: a negative amount lowers the quantity and can take it below zero.
	/// </summary>
	public void Earn(int amount){
		userQuantity += amount;
		Save();
	}
	
	/// <summary>
	/// Returns false unless Activated. An activatable but non-consumable item returns true without
	/// losing anything; a consumable one drops one unit, e.g. quantity 1 becomes 0, which also
	/// switches it off.
	/// </summary>
	public bool Consume(){
		
		bool consumed = false;
		
		if(!Activated){
			consumed = false;
		}
		else{
		
			if(storeCanConsume){
				userQuantity = Mathf.Max(0, userQuantity - 1);
				userActivated = userActivated && (userQuantity > 0);
				Save();
			}
			
			consumed = true;
		}
		
		return consumed;
	}
	
	/// <summary>
	/// Skips Save, and so the change event, when already active or not activatable.
	/// </summary>
	public void Activate(){
		if(storeCanActivate && !userActivated){
			userActivated = true;
			Save();
		}
	}
	
	public void Deactivate(){
		if(storeCanActivate){
			userActivated = false;
			Save();
		}
	}
	
	/// <summary>
	/// Copies every field but not the InventoryItemChanged subscribers, so Save on a clone still
	/// writes SaveData yet raises no event.
	/// </summary>
	public InventoryItem Clone(){
		return new InventoryItem{
			storeGroupType = this.storeGroupType,
			storeIdentifier = this.storeIdentifier,
			storeIcon = string.Copy(this.storeIcon),
			storeIconLocked = string.Copy(this.storeIconLocked),
			storeTitle = string.Copy(this.storeTitle),
			storeTitleLocked = string.Copy(this.storeTitleLocked),
			storeDescription = string.Copy(this.storeDescription),
			storeDescriptionLocked = string.Copy(this.storeDescriptionLocked),
			storeEnabled = this.storeEnabled,
			storeMinLevel = new WorldLevel(this.storeMinLevel.worldNum, this.storeMinLevel.levelNum),
			storeMinStars = this.storeMinStars,
			storeMinStoryboard = this.storeMinStoryboard,
			storeQuantity = this.storeQuantity,
			storePrice = this.storePrice,
			storePriceIsCash = this.storePriceIsCash,
			storeCanConsume = this.storeCanConsume,
			storeCanActivate = this.storeCanActivate,
			storePriceFormatted = this.storePriceFormatted,
			loadedFromDisk = this.loadedFromDisk,
			userQuantity = this.userQuantity,
			userActivated = this.userActivated,
		};
	}
	
}
