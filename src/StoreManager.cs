/*
 * Runs the store screen: it opens and closes it with tweened fades and slides, builds the item
 * rows once from inventory groups, refreshes them when inventory changes, and handles the buy,
 * activate and modal button clicks. Open and Close drop any request made while isTweening is set;
 * each starts a coroutine that sets the flag, runs its tweens, waits in real time and clears it.
 * The inventory-change handler is added on Open and removed on Close. Item rows report their own
 * tweens through ItemTweenStart and ItemTweenEnd, so LateUpdate repositions the table at most once
 * per frame while any are running.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class StoreManager : MonoBehaviour
{
	private enum States
	{
		OPEN,
		CLOSED
	}
	
	public Camera storeCamera;
	public UIPanel uiPanel;
	public UIDraggablePanel uiDragPanel;
	public UITable uiTable;
	public UIPanel buyCurrencyModal;
	public GameObject buyCurrencyButton;
	public GameObject iKnowButton;
	
	public GameObject StoreItemPrefab; //template for generating items
	public GameObject StoreItemDividerPrefab; //template for generating group dividers
	public GameObject StoreItemDividerHelpPrefab; //template for generating group divider help
	public GameObject StoreFade;
	public GameObject StoreBackground;
	
	public UILabel totalLogs;
	
	public Cabinet cabinet;

    public UILabel modalText;
    public GameObject parentLogButtons;
    public GameObject parentGenericButton;

    /// <summary>
    /// Captured in Start and restored on every open, because closing moves the panel by a relative
    /// offset that would otherwise build up over repeated open and close cycles.
    /// </summary>
    private Vector3 originalUIPanelPosition;
	/// <summary>
	/// Keeps RefreshItems attached to InventoryChanged no more than once across repeated Open
	/// calls.
	/// </summary>
	private bool subscribedToInventory = false;
	/// <summary>
	/// Set by FillItems so rows are built on the first open only and reused afterwards.
	/// </summary>
	private bool filledStore = false;
	/// <summary>
	/// The background texture is loaded from Resources on the first open rather than at scene load.
	/// </summary>
	private bool lazyLoaded = false;

	//these will get set to enabled/disabled when the store opens/closes, used to prevent rendering of a ful screen or more
	public Camera[] otherCamerasToDisableOnOpen = null;
	
	public UIPanel topUIPanel;

	public GameObject exitButton;
	public GameObject logContainer;

	/// <summary>
	/// Onscreen positions come from the scene layout in Start; offscreen ones are those positions
	/// shifted sideways.
	/// </summary>
	private Vector3 exitOnscreen;
	private Vector3 exitOffscreen;
	
	private Vector3 logContainerOnscreen;
	private Vector3 logContainerOffscreen;

	/// <summary>
	/// World-space y distance that CloseInternal moves the panel by with MoveBy.
	/// </summary>
	private float verticalHidingOffset = 3;  //amount to move away from screen when not in use
	
	private List<StoreItem> storeItems = new List<StoreItem>();

	public UITable itemTable;
	/// <summary>
	/// Number of item-row tweens now running, raised and lowered by ItemTweenStart and
	/// ItemTweenEnd.
	/// </summary>
	private int itemTweenCount;
	/// <summary>
	/// True from the start of OpenInternal or CloseInternal until its final real-time wait ends;
	/// Open and Close return early while it is set.
	/// </summary>
	private bool isTweening;
	
	public BoxCollider scrollBar;
	public BoxCollider scrollBarBackground;
	
	private AudioSource buyClickSrc;
	
	/// <summary>
	/// Becomes OPEN one frame into OpenInternal and CLOSED only at the very end of CloseInternal,
	/// so IsOpen stays true throughout the closing animation.
	/// </summary>
	private States state = States.CLOSED;
	
	public bool IsOpen
	{
		get
		{
			return state == States.OPEN;
		}
	}
	
	/// <summary>
	/// Assigned unconditionally in Awake, so the last store to wake becomes Instance.
	/// </summary>
	private static StoreManager instance;
	public static StoreManager Instance
	{
		get
		{
			return instance;
		}
	}
	
	void Awake()
	{
		instance = this;
		itemTweenCount = 0;
		
		// The camera's object is switched on so it exists in the hierarchy, but the camera itself
		// and the fade stay disabled until the store opens.
		if(storeCamera.gameObject.activeInHierarchy == false)
		{
			storeCamera.gameObject.SetActive(true);
		}
		
		StoreFade.renderer.enabled = false;
		storeCamera.enabled = false;
		
		// One hashtable drives both buttons: a small ping-pong rotation about z that ignores the
		// time scale, so the buttons keep wobbling when the game is paused.
		Hashtable buttonspin = new Hashtable();
		buttonspin.Add("amount", Vector3.forward*(-.01f));
		buttonspin.Add("looptype", iTween.LoopType.pingPong);
		buttonspin.Add("time", .5f);
		buttonspin.Add("ignoretimescale", true);
		buttonspin.Add("easetype", iTween.EaseType.easeInOutQuad);
		
		iTween.RotateBy(buyCurrencyButton, buttonspin);
		iTween.RotateBy(iKnowButton, buttonspin);
	}

	// Use this for initialization
	void Start ()
	{
        // HideModal also parks the fade at z 100, so the modal and fade start hidden.
        HideModal();
        originalUIPanelPosition = uiPanel.gameObject.transform.position;
		
		exitOnscreen = exitButton.transform.localPosition;
		exitOffscreen = exitOnscreen;
		// For example, an exit button laid out at x 450 waits at x 750 until the store opens.
		exitOffscreen.x += 300f;
		
		exitButton.transform.localPosition = exitOffscreen;
		
		logContainerOnscreen = logContainer.transform.localPosition;
		logContainerOffscreen = logContainerOnscreen;
		logContainerOffscreen.x -= 400f;
		
		logContainer.transform.localPosition = logContainerOffscreen;
		
		parentLogButtons.SetActive(false);
		parentGenericButton.SetActive(false);

		// Children are deactivated and this component disabled, so Update and LateUpdate do not
		// run until Open or Close enables it again.
		DisableChildren();
		this.enabled = false;
		topUIPanel.enabled = false;
		scrollBar.size = Vector3.zero;
		scrollBarBackground.size = Vector3.zero;
	}
	
	void Update ()
	{
		// The closing coroutine tweens the fade alpha to 0; once it gets there, the fade renderer
		// and store camera are switched off here.
		if (state == States.CLOSED)
		{
			//if the store is closed and it is faded all the way out, then disable stuff
			if (StoreFade.renderer.material.color.a == 0 && StoreFade.renderer.enabled == true)
			{
				StoreFade.renderer.enabled = false;
				storeCamera.enabled = false;
			}
		}
		
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// Close does nothing during a transition and only animates when the store is open, so
			// Escape is harmless at other times.
			Close();
		}
	}
	
	void LateUpdate()
	{
		//the idea is that we wont update the table after every single data change, we'll do it at the end of the frame so all items have time to update
		//and we'll only do it once even if we did 5 tweens
		if (itemTweenCount > 0)
		{
			itemTable.repositionNow = true;
		}
	}
	
	/// <summary>
	/// Direct children only; OpenInternal reactivates the same set.
	/// </summary>
	private void DisableChildren()
	{
		for (int i = 0; i < this.transform.childCount; ++i)
		{
			this.transform.GetChild(i).gameObject.SetActive(false);
		}
	}
	
	public void Open()
	{
		if (isTweening)
		{
			return;
		}
		
		// Enabled before the open check so Update and LateUpdate run even if the store is already
		// open.
		this.enabled = true;
		topUIPanel.enabled = true;
		
		// OpenInternal sets isTweening before its first yield, which blocks a second Open in the
		// frame before state becomes OPEN.
		if (!IsOpen)
		{
			StartCoroutine(OpenInternal());
		}
		
		if (!subscribedToInventory)
		{
			InventoryManager.InventoryChanged += RefreshItems;
			subscribedToInventory = true;
		}
	}
	
	private IEnumerator OpenInternal()
	{
		if (HomebaseMain.Instance)
		{
			// Animal physics is paused while the store is open and resumed in CloseInternal.
			HomebaseMain.Instance.animalManager.ToggleAnimalPhysics(false);
		}
		
		isTweening = true;
		
		if (!lazyLoaded)
		{
			if (Utilities.IsiOSSlower)
			{
				StoreBackground.renderer.material.mainTexture = (Texture2D)Resources.Load("Store/StoreBackground_low", typeof(Texture2D));
			}
			else
			{
				StoreBackground.renderer.material.mainTexture = (Texture2D)Resources.Load("Store/StoreBackground", typeof(Texture2D));
			}
			lazyLoaded = true;
		}
		
		for (int i = 0; i < this.transform.childCount; ++i)
		{
			this.transform.GetChild(i).gameObject.SetActive(true);
		}
		
		// Waits one frame after reactivating the children before playing sound and building rows.
		yield return null;
		
		AudioManager.Singleton.Play(StoreSounds.Singleton.storeOpen);
		
		storeCamera.enabled = true;
		StoreFade.renderer.enabled = true;
		
		HideModal();
		
		FillItems();
		// FillItems builds rows only on the first open; RefreshItems then updates the log count
		// and each row's visibility.
		RefreshItems();
		
		// Every row is collapsed, so the store always opens with nothing expanded.
		foreach (StoreItem item in storeItems)
		{
			item.OnClose();
		}

		state = States.OPEN;
		
		// Fades the backdrop to 75% alpha; CloseInternal fades it back to 0.
		iTween.ColorTo(StoreFade, iTween.Hash ("a", .75f, "time", .5f*Time.timeScale));
		
		// Resets the panel to its captured position before animating y, undoing the relative move
		// made on close: to -0.14 on the listed phone and mobile platforms, otherwise 0.
		uiPanel.gameObject.transform.position = originalUIPanelPosition;

		float onscreenposition = (Platforms.platform == Platform.iPhone ||
			                      Platforms.platform == Platform.iPhoneRetina ||
			                      Platforms.platform == Platform.iPhone5 ||
			                      Platforms.platform == Platform.Android ||
				                  Platforms.platform == Platform.BB10) ? -.14f : 0;

		iTween.MoveTo(uiPanel.gameObject, iTween.Hash(
			"y",
			onscreenposition,
			"time",
			.4f*Time.timeScale,
			"easetype",
			iTween.EaseType.easeInOutExpo));
		
		iTween.MoveTo(logContainer, iTween.Hash(
				"position",
				logContainerOnscreen,
				"islocal",
				true,
				"time",
				.2f,
				"delay",
				.2f,
				"easetype",
				iTween.EaseType.easeOutQuad));
		
		iTween.MoveTo(exitButton, iTween.Hash(
				"position",
				exitOnscreen,
				"islocal",
				true,
				"time",
				.2f,
				"delay",
				.2f,
				"easetype",
				iTween.EaseType.easeOutQuad));
		
		// Set to 6 while the store is open; CloseInternal sets it back to 1.
		tk2dButton.currentMenuIndex = 6;
		
		if (Utilities.IsiOSSlower)
		{
			StartCoroutine(WaitAndToggleOtherCamerasOff());
		}

        if (HomebaseMain.Instance != null)
        {
            ResearchManager.Instance.StoreOpenFromCabin();
        }
        else
        {
            ResearchManager.Instance.StoreOpenFromGame();
        }
		
		// Real-time wait matching the 0.4 s panel move at a time scale of 1, so the transition
		// ends even when the game is paused.
		yield return StartCoroutine(Utilities.WaitForRealtime(.4f));
		
		isTweening = false;
	}
	
	public void Close()
	{
		if (isTweening)
		{
			return;
		}
		
		this.enabled = true;
		topUIPanel.enabled = true;

		// Only the open store animates closed, but the inventory handler below is removed either
		// way.
		if (IsOpen)
		{
			StartCoroutine(CloseInternal());
		}
		
		if (subscribedToInventory)
		{
			InventoryManager.InventoryChanged -= RefreshItems;
			subscribedToInventory = false;
		}
	}
	
	/// <summary>
	/// Reverses OpenInternal: it resumes physics, fades out, slides the panel up by
	/// verticalHidingOffset and moves the log counter and exit button offscreen, then deactivates
	/// the children after 0.5 s of real time.
	/// </summary>
	private IEnumerator CloseInternal()
	{
		if (HomebaseMain.Instance)
		{
			HomebaseMain.Instance.animalManager.ToggleAnimalPhysics(true);
		}
		
		isTweening = true;
		
		AudioManager.Singleton.Play(StoreSounds.Singleton.storeClose);
		
		// Reaching alpha 0 lets Update turn off the fade renderer and store camera; the 0.1 s
		// delay plus 0.25 s tween ends before the 0.5 s wait.
		iTween.ColorTo(StoreFade, iTween.Hash ("a", 0, "time", .25f, "delay", .1f*Time.timeScale));
		
		// Relative move, which is why OpenInternal restores originalUIPanelPosition before
		// animating back in.
		iTween.MoveBy(uiPanel.gameObject, iTween.Hash(
						"y",
						verticalHidingOffset,
						"time",
						.4f*Time.timeScale,
						"easetype",
						iTween.EaseType.easeInOutExpo));
		
		iTween.MoveTo(logContainer, iTween.Hash(
						"position",
						logContainerOffscreen,
						"islocal",
						true,
						"time",
						.25f,
						"easetype",
						iTween.EaseType.easeOutQuad));
		
		iTween.MoveTo(exitButton, iTween.Hash(
						"position",
						exitOffscreen,
						"islocal",
						true,
						"time",
						.25f,
						"easetype",
						iTween.EaseType.easeOutQuad));
		
		if (HomebaseMain.Instance != null)
		{
			// The cabin is refreshed only when the store was opened from HomebaseMain, so
			// purchases show there.
			HomebaseMain.Instance.UpdateCabin();

            ResearchManager.Instance.StoreCloseFromCabin();
		}
        else
        {
            ResearchManager.Instance.StoreCloseFromGame();
        }
		
		yield return null;
		
		tk2dButton.currentMenuIndex = 1;
		
		if (Utilities.IsiOSSlower)
		{
			StartCoroutine(WaitAndToggleOtherCamerasOn());
		}
		
		// Children are deactivated and isTweening cleared only after the slide-out time, and state
		// turns CLOSED last.
		yield return StartCoroutine(Utilities.WaitForRealtime(.5f));
		
		DisableChildren();
		isTweening = false;
		
		state = States.CLOSED;
	}
	
	/// <summary>
	/// Used on slower iOS devices only; the scaled wait is additionally multiplied by the time
	/// scale.
	/// </summary>
	private IEnumerator WaitAndToggleOtherCamerasOff()
	{
		yield return new WaitForSeconds(.2f*Time.timeScale);
		ToggleOtherCameras(false);
	}
	
	private IEnumerator WaitAndToggleOtherCamerasOn()
	{
		yield return new WaitForSeconds(.1f*Time.timeScale);
		ToggleOtherCameras(true);
	}
	
	/// <summary>
	/// Creates a group header row under the table and, when the group has help text, a help row
	/// right after it that the header is linked to through SetHelp.
	/// </summary>
	private void AddDivider(InventoryGroup itemGroup)
	{
		GameObject obj = (GameObject)Instantiate(StoreItemDividerPrefab);
		obj.transform.parent = uiTable.gameObject.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		// The name is set after parenting, so the count includes the new row: on an empty table
		// the first divider becomes "01 Title", keeping names in creation order up to 99 rows.
		obj.name = uiTable.transform.childCount.ToString("#00") + " " + itemGroup.Title;
		
		StoreItemDivider storeItemDivider = obj.GetComponent<StoreItemDivider>();
		storeItemDivider.SetTitle(itemGroup.Title);
		
		if (itemGroup.HelpText != string.Empty)
		{
			GameObject helpObj = (GameObject)Instantiate(StoreItemDividerHelpPrefab);
			helpObj.transform.parent = uiTable.gameObject.transform;
			helpObj.transform.localPosition = Vector3.zero;
			helpObj.transform.localScale = Vector3.one;
			helpObj.name = uiTable.transform.childCount.ToString("#00") + " " + itemGroup.Title + "_HELP";
			
			StoreItemDividerHelp storeItemDividerHelp = helpObj.GetComponent<StoreItemDividerHelp>();
			storeItemDividerHelp.SetText(itemGroup.HelpText);
			storeItemDivider.SetHelp(storeItemDividerHelp);
		}
		
		uiTable.repositionNow = true;
	}

	/// <summary>
	/// Creates one item row from the prefab, fills it from the inventory item and tracks it in
	/// storeItems so refreshes and the collapse on open reach it.
	/// </summary>
	private void Add(InventoryItem itemData)
	{
		GameObject obj = (GameObject)Instantiate(StoreItemPrefab);
		obj.transform.parent = uiTable.gameObject.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		
		StoreItem storeItem = obj.GetComponent<StoreItem>();
		storeItem.SetData(itemData);
		
		// The row starts with its expanded section hidden.
		storeItem.parentOpenItems.SetActive(false);
		
		obj.name = uiTable.transform.childCount.ToString("#00") + " " + itemData.storeTitle;
		
		uiTable.repositionNow = true;
		
		storeItems.Add(storeItem);
	}
	
	private void ShowModal()
	{
		iTween.PunchScale(buyCurrencyModal.gameObject, Vector3.one*.2f, .75f);
		
		buyCurrencyModal.gameObject.SetActive(true);
		// The fade comes forward to z -65 while a modal is up; HideModal returns it to z 100.
		StoreFade.transform.localPosition = new Vector3(0, 0, -65f);
	}
	
	public void HideModal()
	{
		buyCurrencyModal.gameObject.SetActive(false);
		StoreFade.transform.localPosition = new Vector3(0, 0, 100f);
	}
	
	/// <summary>
	/// The log-purchase buttons and the single generic button are mutually exclusive; each modal
	/// shows exactly one set.
	/// </summary>
	public void ShowBuyCurrencyModal()
	{
        modalText.text = "NEED MORE LOGS?";
        ShowModal();
        parentLogButtons.SetActive(true);
        parentGenericButton.SetActive(false);

        ResearchManager.Instance.StoreRanOutOfLogs();
	}

    public void ShowPurchaseSucceededModal()
    {
        modalText.text = "YOU'RE AXE-CELLENT!";
        ShowModal();
        parentLogButtons.SetActive(false);
        parentGenericButton.SetActive(true);
        AudioManager.Singleton.Play(StoreSounds.Singleton.yesClick);
    }

    public void ShowPurchaseCancelledModal()
    {
        modalText.text = "PURCHASE CANCELLED!";
        ShowModal();
        parentLogButtons.SetActive(false);
        parentGenericButton.SetActive(true);
        AudioManager.Singleton.Play(StoreSounds.Singleton.noClick);
    }
	
	public void OnBuyCurrencyClicked()
	{
		AudioManager.Singleton.Play(StoreSounds.Singleton.yesClick);
		HideModal();
		// After the modal closes, the drag panel is scrolled by -6 through OnOutOfLogs.
		OnOutOfLogs();
	}
	
	public void OnBuyCurrencyCancelClicked()
	{
		AudioManager.Singleton.Play(StoreSounds.Singleton.noClick);
		HideModal();
	}

    public void OnModalConfirm()
    {
        AudioManager.Singleton.Play(StoreSounds.Singleton.uiClick);
        HideModal();
    }
	
	public void OnBackButtonClicked()
	{
		AudioManager.Singleton.Play(StoreSounds.Singleton.uiClick);
		Close();
	}
	
	public void OnBuyItemClicked(UnityEngine.Object obj)
	{
		// The clicked button sits two levels below the object that carries StoreItem.
		GameObject purchaseButton = ((GameObject)obj).transform.parent.parent.gameObject;
		StoreItem item = purchaseButton.GetComponent<StoreItem>();
		InventoryItem newItem = item.GetData();

		// Achievements and sounds are handled only when PurchaseItem reports success.
		if (InventoryManager.Instance.PurchaseItem(newItem.storeIdentifier))
		{
			if (newItem.storePriceIsCash == false)
			{
				if (buyClickSrc == null || (buyClickSrc != null && buyClickSrc.isPlaying))
				{
					buyClickSrc = AudioManager.Singleton.Play(StoreSounds.Singleton.buyClick);
				}
			}
			
			item.UpdateVisibility();
			
			if (newItem.storePriceIsCash == false)
			{
				// Achievement progress is the running total as a percentage of each goal, e.g.
				// 2,500 logs spent reports 50, 5 and 2.5.
				SaveData.AddToTotalLogsSpent((int)newItem.storePrice);
				
				int totalLogsSpent = SaveData.GetTotalLogsSpent();
				
				ScoreManager.Singleton.ReportAchievement(Achievement.SpendLogs5000, (totalLogsSpent/5000f)*100f);
				ScoreManager.Singleton.ReportAchievement(Achievement.SpendLogs50000, (totalLogsSpent/50000f)*100f);
				ScoreManager.Singleton.ReportAchievement(Achievement.SpendLogs100000, (totalLogsSpent/100000f)*100f);
			}

			if (newItem.storeGroupType == InventoryGroupType.Syrups)
			{
				InventoryGroup group = InventoryManager.Instance.GetInventoryGroupByGroupType(InventoryGroupType.Syrups);
				int count = 0;
				foreach (InventoryItem i in group.Items)
				{
					if (i.Quantity > 0)
					{
						count++;
					}
				}
				
				// Progress is the owned share of the group, e.g. 3 of 4 syrups owned gives 75.
				ScoreManager.Singleton.ReportAchievement(Achievement.OwnAllSyrupsAtOnce, (count/(float)group.Items.Count)*100f);
			}
			else if (newItem.storeGroupType == InventoryGroupType.Beards)
			{
				InventoryGroup group = InventoryManager.Instance.GetInventoryGroupByGroupType(InventoryGroupType.Beards);
				int count = 0;
				foreach (InventoryItem i in group.Items)
				{
					if (i.Quantity > 0)
					{
						count++;
					}
				}
				ScoreManager.Singleton.ReportAchievement(Achievement.BuyAllBeards, (count/(float)group.Items.Count)*100f);
			}
			else if (newItem.storeGroupType == InventoryGroupType.Memorabilia)
			{
				InventoryGroup group= InventoryManager.Instance.GetInventoryGroupByGroupType(InventoryGroupType.Memorabilia);
				
				// Get1Painting is reported on every successful memorabilia purchase.
				ScoreManager.Singleton.ReportAchievement(Achievement.Get1Painting);
				
				int count = 0;
				foreach (InventoryItem i in group.Items)
				{
					if (i.Quantity > 0)
					{
						count++;
					}
				}
				// Divides by a fixed 5 rather than the group size, e.g. 2 pictures owned gives 40.
				ScoreManager.Singleton.ReportAchievement(Achievement.BuyFivePictures, (count/5f)*100f);
			}
		}
		else
		{
			// A failed purchase priced in logs only plays the log-dialog sound here.
			if (newItem.storePriceIsCash == false)
			{
				AudioManager.Singleton.Play(StoreSounds.Singleton.logDialogOpen);
			}
		}
	}
	
	public void OnActivateItemClicked(UnityEngine.Object obj)
	{
		GameObject clickedButton = (GameObject)obj;
		// An "Icon" button sits directly under the item; other buttons sit two levels below it.
		GameObject item = (clickedButton.name == "Icon") ? clickedButton.transform.parent.gameObject : clickedButton.transform.parent.parent.gameObject;
		StoreItem storeItem = item.GetComponent<StoreItem>();
		InventoryItem newItem = storeItem.GetData();
		
		// Only owned items that can be activated toggle; other clicks do nothing.
		if (newItem.storeCanActivate && newItem.Quantity > 0)
		{
			AudioManager.Singleton.Play(StoreSounds.Singleton.uiClick);
			if (!newItem.Activated)
			{
				InventoryManager.Instance.ActivateItem(newItem.storeIdentifier);
			}
			else
			{
				InventoryManager.Instance.DeactivateItem(newItem.storeIdentifier);
			}

            ResearchManager.Instance.StoreItemToggle(newItem);
		}
	}
	
	private void OnOutOfLogs()
	{
		uiDragPanel.Scroll(-6f);
	}
	
	private void FillItems()
	{
		if (filledStore)
		{
			return;
		}

		filledStore = true;
		
		List<InventoryGroup> groups = InventoryManager.Instance.GetInventoryGroups();
		foreach (InventoryGroup group in groups)
		{
			// Empty groups get no divider, so no header appears without rows under it.
			if (group.Items.Count > 0)  //only add if we actually have something to show on the store
			{
				AddDivider(group);
				foreach (InventoryItem item in group.Items)
				{
					Add(item);
				}
			}
		}
	}
	
	/// <summary>
	/// Attached to InventoryChanged while the store is open, and also called directly on each open.
	/// </summary>
	public void RefreshItems()
	{
		totalLogs.text = InventoryManager.Instance.Logs.ToString();
		foreach (StoreItem item in storeItems)
		{
			item.UpdateVisibility();
		}
		// Visibility changes can alter row sizes, so the table is asked to lay out again.
		itemTable.repositionNow = true;
	}
	
	private void ToggleOtherCameras(bool isEnabled)
	{
		// The array may be unset in the inspector, in which case no cameras are toggled.
		if (otherCamerasToDisableOnOpen != null)
		{
			foreach (Camera c in otherCamerasToDisableOnOpen)
			{
				c.enabled = isEnabled;
			}
		}
	}

	public void ItemTweenStart()
	{
		itemTweenCount++;
	}
	
	public void ItemTweenEnd()
	{
		// Floored at 0, so an extra ItemTweenEnd cannot drive the count negative and stall
		// LateUpdate's repositioning.
		itemTweenCount = Mathf.Max(0, itemTweenCount-1);
	}
}
