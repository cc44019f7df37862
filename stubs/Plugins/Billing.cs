// Stand-in for the platform's in-app billing service: a sandbox store that lists the products asked and never charges on its own.
using System;
using System.Globalization;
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

	/// <summary>Store data for the products asked: the sandbox lists each one at the list price the game gives, formatted in US dollars.</summary>
	public static void RequestProductData(BillingProduct[] asked, Action<BillingProduct[]> onProducts)
	{
		BillingProduct[] listed = new BillingProduct[asked.Length];
		for (int i = 0; i < asked.Length; i++)
			listed[i] = new BillingProduct { productId = asked[i].productId, price = asked[i].price, formattedPrice = "$" + asked[i].price.ToString("0.00", CultureInfo.InvariantCulture) };
		Debug.Log("Billing: product data for " + listed.Length + " products");
		if (onProducts != null) onProducts(listed);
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
