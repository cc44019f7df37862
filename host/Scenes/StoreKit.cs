using UnityEngine;
using K = Host.SceneKit;

namespace Host
{
	/// <summary>
	/// The store as HomeBase and GameScene both hold it: StoreManager and StoreSounds on one object, under it the
	/// store camera, fade and background, the top bar (exit button, log count), the scrolling panel with its table
	/// and scroll bar, and the modal; the row prefabs (item, divider, divider help) it fills the table from.
	/// NGUI controls are objects with ReportUserInputToStore naming the StoreManager method their OnClick calls.
	/// </summary>
	public static class StoreKit
	{
		public static StoreManager Build(Transform parent, bool storeButton = false)
		{
			Engine.RegisterPrefab("Store/StoreItem", ItemPrefab);
			Engine.RegisterPrefab("Store/StoreItemDivider", DividerPrefab);
			Engine.RegisterPrefab("Store/StoreItemDividerHelp", HelpPrefab);

			StoreManager store = K.Add<StoreManager>("Store", parent, 0, 0);
			Transform t = store.transform;
			StoreSounds sounds = store.gameObject.AddComponent<StoreSounds>();
			sounds.uiClick = K.Asset<AudioClip>("Audio/store_ui_click");
			sounds.buyClick = K.Asset<AudioClip>("Audio/store_buy");
			sounds.yesClick = K.Asset<AudioClip>("Audio/store_yes");
			sounds.noClick = K.Asset<AudioClip>("Audio/store_no");
			sounds.logDialogOpen = K.Asset<AudioClip>("Audio/store_log_dialog");
			sounds.storeOpen = K.Asset<AudioClip>("Audio/store_open");
			sounds.storeClose = K.Asset<AudioClip>("Audio/store_close");

			store.StoreItemPrefab = (GameObject)Resources.Load("Store/StoreItem");
			store.StoreItemDividerPrefab = (GameObject)Resources.Load("Store/StoreItemDivider");
			store.StoreItemDividerHelpPrefab = (GameObject)Resources.Load("Store/StoreItemDividerHelp");

			Camera cam = K.Add<Camera>("StoreCamera", t, 0, 0, -10);
			cam.orthographic = true;
			cam.orthographicSize = 1;
			store.storeCamera = cam;
			store.StoreFade = K.Plane("StoreFade", t, 0, 0, 100).gameObject;
			store.StoreBackground = K.Plane("StoreBackground", t, 0, 0, 50).gameObject;

			store.topUIPanel = K.Add<UIPanel>("TopPanel", t, 0, 0);
			Transform top = store.topUIPanel.transform;
			store.exitButton = Control("ExitButton", top, 450, 330, "OnBackButtonClicked");
			store.logContainer = K.Obj("LogContainer", top, -400, 330);
			store.totalLogs = Label("TotalLogs", store.logContainer.transform, 0, 0, "0");

			// StoreItem finds its table's parent's UIDraggablePanel; the panel slides as a whole.
			store.uiPanel = K.Add<UIPanel>("Panel", t, 0, 0);
			store.uiDragPanel = store.uiPanel.gameObject.AddComponent<UIDraggablePanel>();
			store.uiTable = store.itemTable = K.Add<UITable>("Table", store.uiPanel.transform, 0, 300);
			UIScrollBar bar = K.Add<UIScrollBar>("ScrollBar", t, 480, 0);
			store.uiDragPanel.verticalScrollBar = bar;
			store.scrollBarBackground = bar.gameObject.AddComponent<BoxCollider>();
			store.scrollBar = K.Add<BoxCollider>("Thumb", bar.transform, 0, 0);

			store.buyCurrencyModal = K.Add<UIPanel>("Modal", t, 0, 0, -70);
			Transform m = store.buyCurrencyModal.transform;
			store.modalText = Label("ModalText", m, 0, 60, "");
			store.parentLogButtons = K.Obj("LogButtons", m, 0, -40);
			store.buyCurrencyButton = Control("BuyLogsButton", store.parentLogButtons.transform, -80, 0, "OnBuyCurrencyClicked");
			Control("NoThanksButton", store.parentLogButtons.transform, 80, 0, "OnBuyCurrencyCancelClicked");
			store.parentGenericButton = K.Obj("GenericButtons", m, 0, -40);
			store.iKnowButton = Control("OkButton", store.parentGenericButton.transform, 0, 0, "OnModalConfirm");

			// Nothing in the cabin's scripts opens the store: the cabin's button is a control that sends Open.
			if (storeButton)
				Control("StoreButton", parent, 1.05f, 0.35f, "Open");
			return store;
		}

		// A row: the root takes the clicks that expand it; "Icon" (one level down) and the toggle and buy
		// buttons (two levels down) are controls the store finds the row from.
		static GameObject ItemPrefab()
		{
			GameObject row = new GameObject("StoreItem");
			row.AddComponent<BoxCollider>().size = new Vector3(800, 110, 1);
			StoreItem item = row.AddComponent<StoreItem>();
			row.AddComponent<StoreItemExpandAndCollapse>();
			Transform r = row.transform;
			item.itemBackground = Sprite("Background", r, 0, -55, 800, 110).gameObject;
			item.itemTitle = Label("Title", r, -200, -30, "");
			item.itemNew = Label("New", r, -350, -10, "NEW");
			item.itemPrice = Label("Price", r, 300, -30, "");
			item.itemPriceIcon = Sprite("PriceIcon", r, 250, -30, 30, 30);
			item.itemDescription = Label("Description", r, -100, -90, "");
			item.itemDescription.gameObject.SetActive(false);
			item.itemIcon = Sprite("Icon", r, -330, -55, 100, 100);
			item.itemIcon.gameObject.AddComponent<UIButton>();
			item.itemIcon.gameObject.AddComponent<ReportUserInputToStore>().OnClickMethod = "OnActivateItemClicked";
			item.itemGlow = Sprite("Glow", r, -330, -55, 120, 120);
			item.itemToggleParent = K.Obj("Toggle", r, -330, -95).transform;
			item.itemToggleText = Label("ToggleText", Control("ToggleButton", item.itemToggleParent, 0, 0, "OnActivateItemClicked").transform, 0, 0, "OFF");
			item.parentOpenItems = K.Obj("OpenItems", r, 300, -150);
			item.btnBuy = Control("BuyButton", item.parentOpenItems.transform, 0, 0, "OnBuyItemClicked");
			item.spinnerLog = Sprite("Spinner", item.parentOpenItems.transform, 0, 0, 40, 40).gameObject;
			return row;
		}

		static GameObject DividerPrefab()
		{
			GameObject row = new GameObject("StoreItemDivider");
			row.AddComponent<BoxCollider>().size = new Vector3(800, 40, 1);
			StoreItemDivider divider = row.AddComponent<StoreItemDivider>();
			divider.background = Widget<UISlicedSprite>("Background", row.transform, 0, -20, 200, 40);
			divider.title = Label("Title", row.transform, 0, -20, "");
			return row;
		}

		static GameObject HelpPrefab()
		{
			GameObject row = new GameObject("StoreItemDividerHelp");
			row.AddComponent<BoxCollider>().size = new Vector3(800, 60, 1);
			row.AddComponent<StoreItemDividerHelp>().helpText = Label("HelpText", row.transform, 0, -30, "");
			row.AddComponent<StoreItemHelpExpandAndCollapse>();
			Sprite("Background", row.transform, 0, -30, 800, 60);
			return row;
		}

		// An NGUI control whose click calls the StoreManager method of that name.
		static GameObject Control(string name, Transform parent, float x, float y, string method)
		{
			GameObject go = K.Obj(name, parent, x, y);
			go.AddComponent<ReportUserInputToStore>().OnClickMethod = method;
			return go;
		}

		static UILabel Label(string name, Transform parent, float x, float y, string text)
		{
			UILabel l = K.Add<UILabel>(name, parent, x, y);
			l.text = text;
			return l;
		}

		static UISprite Sprite(string name, Transform parent, float x, float y, float w, float h)
		{
			return Widget<UISprite>(name, parent, x, y, w, h);
		}

		// An NGUI widget is as big as its scale.
		static T Widget<T>(string name, Transform parent, float x, float y, float w, float h) where T : UIWidget
		{
			T s = K.Add<T>(name, parent, x, y);
			s.transform.localScale = new Vector3(w, h, 1);
			return s;
		}
	}
}
