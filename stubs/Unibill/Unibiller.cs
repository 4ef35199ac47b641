// Stand-in for the Unibill billing plugin. It answers unpaid: a purchase fails and a restore finds nothing, unless a
// test has called Unibiller.MarkPaidForTest(productId) (nothing in the game, host or stubs calls it).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnibillProduct
{
	public string id;
	public string price = "$0.99";
	public string currency = "USD";
	public double value = 0.99;
}

public static class Unibiller
{
	public static readonly Dictionary<string, UnibillProduct> Products = new Dictionary<string, UnibillProduct>();
	static readonly HashSet<string> s_Paid = new HashSet<string>();

	static Action<UnibillProduct, string> s_OnComplete;
	static Action<string> s_OnFailed;

	// Test-only: the store holds a payment for this product (purchases of it succeed, restores find it) until unmarked.
	public static void MarkPaidForTest(string lProductId, bool lPaid = true)
	{
		if (lPaid)
			s_Paid.Add(lProductId);
		else
			s_Paid.Remove(lProductId);
	}

	// The latest caller's listeners replace any earlier ones: onComplete(product, receipt), onFailed(productId).
	public static void Initialise(string[] lProductIds, Action<UnibillProduct, string> lOnComplete, Action<string> lOnFailed)
	{
		s_OnComplete = lOnComplete;
		s_OnFailed = lOnFailed;
		Products.Clear();
		foreach (string lId in lProductIds)
			Products[lId] = new UnibillProduct { id = lId };
		Debug.Log("[Unibill] Initialise " + string.Join(", ", lProductIds));
	}

	public static UnibillProduct GetProduct(string lProductId)
	{
		UnibillProduct lProduct;
		Products.TryGetValue(lProductId ?? string.Empty, out lProduct);
		return lProduct;
	}

	public static void initiatePurchase(string lProductId)
	{
		UnibillProduct lProduct = GetProduct(lProductId);
		bool lPaid = lProduct != null && s_Paid.Contains(lProductId);
		Debug.Log("[Unibill] Purchase " + lProductId + (lPaid ? ": paid" : ": not paid, failed"));
		if (lPaid)
			_Complete(lProduct);
		else if (s_OnFailed != null)
			s_OnFailed(lProductId);
	}

	public static void restoreTransactions()
	{
		Debug.Log("[Unibill] Restore transactions");
		foreach (UnibillProduct lProduct in new List<UnibillProduct>(Products.Values))
			if (s_Paid.Contains(lProduct.id))
				_Complete(lProduct);
	}

	static void _Complete(UnibillProduct lProduct)
	{
		Debug.Log("[Unibill] Purchase complete " + lProduct.id);
		if (s_OnComplete != null)
			s_OnComplete(lProduct, "standin-receipt-" + lProduct.id);
	}
}
