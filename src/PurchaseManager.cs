using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cash purchases through the billing service. Product ids are the InventoryType names. Prices
/// that come back go to InventoryManager.UpdateItem; a paid purchase is earned through
/// InventoryManager.EarnItem, and the store shows the result.
/// </summary>
public class PurchaseManager
{
	private static PurchaseManager singleton;
	public static PurchaseManager Singleton {
		get {
			if (singleton == null) {
				singleton = new PurchaseManager();
			}
			return singleton;
		}
	}

	public static void ClearSingleton() {
		singleton = null;
	}

	/// <summary>
	/// True from a purchase request until its answer; the store shows a spinner meanwhile.
	/// </summary>
	public bool IsPurchasing { get; private set; }

	public void RequestProductData(List<InventoryItem> items) {
		BillingProduct[] asked = items.ConvertAll(item => new BillingProduct { productId = item.storeIdentifier.ToString(), price = item.storePrice }).ToArray();
		BillingService.RequestProductData(asked, delegate(BillingProduct[] products) {
			foreach (BillingProduct product in products) {
				InventoryManager.Instance.UpdateItem(ParseType(product.productId), product.price, product.formattedPrice);
			}
		});
	}

	/// <summary>
	/// Starts buying the item; false if another purchase is still running.
	/// </summary>
	public bool BuyItem(InventoryItem item) {
		if (IsPurchasing) {
			return false;
		}
		IsPurchasing = true;
		BillingService.Purchase(item.storeIdentifier.ToString(), OnPurchaseFinished);
		return true;
	}

	private void OnPurchaseFinished(string productId, bool purchased) {
		IsPurchasing = false;
		if (purchased) {
			InventoryManager.Instance.EarnItem(ParseType(productId));
			SaveData.ForceSaveToDisk();
		}
		StoreManager store = StoreManager.Instance;
		if (store != null) {
			if (purchased) {
				store.ShowPurchaseSucceededModal();
			} else {
				store.ShowPurchaseCancelledModal();
			}
			store.RefreshItems();
		}
	}

	private static InventoryType ParseType(string productId) {
		return (InventoryType)Enum.Parse(typeof(InventoryType), productId, true);
	}
}
