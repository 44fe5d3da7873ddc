// Stands in for the app store's in-app billing, used by Purchaser: nothing is ever paid here.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Billing
{
	static readonly HashSet<string> bought = new HashSet<string>();

	public static bool isOwned(string productId)
	{
		return bought.Contains(productId);
	}

	// The store answers unpaid: the purchase fails.
	public static void buy(string productId, Action<bool> callback)
	{
		Debug.Log("Store: purchase of " + productId + " not paid");
		callback(false);
	}

	// For tests only (nothing in src/ or example/ calls it): marks a product as bought, or not.
	public static void setBoughtForTests(string productId, bool isBought)
	{
		if (isBought)
			bought.Add(productId);
		else
			bought.Remove(productId);
	}
}
