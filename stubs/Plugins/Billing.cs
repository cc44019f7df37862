// Stand-in for the platform's in-app billing service: no store is reachable, so it knows no products and never charges on its own.
using System;
using UnityEngine;

public class BillingProduct
{
	public string productId;
	public double price;
	public string formattedPrice;
}

/// <summary>Answers every request before returning, through the caller's callback.</summary>
public static class BillingService
{
	static bool nextPurchasePaid;

	/// <summary>Store data for the given product ids: only products the store knows are listed, and with no store there are none.</summary>
	public static void RequestProductData(string[] productIds, Action<BillingProduct[]> onProducts)
	{
		Debug.Log("Billing: product data for " + productIds.Length + " products unavailable (no store)");
		if (onProducts != null) onProducts(new BillingProduct[0]);
	}

	/// <summary>Reports (productId, purchased): not purchased (cancelled), unless a test set the result with SetNextPurchaseResult.</summary>
	public static void Purchase(string productId, Action<string, bool> onFinished)
	{
		bool paid = nextPurchasePaid;
		nextPurchasePaid = false;
		Debug.Log("Billing: purchase of " + productId + (paid ? " completed" : " cancelled (no store)"));
		if (onFinished != null) onFinished(productId, paid);
	}

	/// <summary>For tests only: the next Purchase reports this result.</summary>
	public static void SetNextPurchaseResult(bool purchased) { nextPurchasePaid = purchased; }
}
