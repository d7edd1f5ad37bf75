// Stand-in for the Unibill billing plug-in (Unibiller, UnibillState, PurchasableItem, Unibill.PurchaseEvent), written for this
// project from src/IAPManager.cs: it is ready at once, and every purchase answers unpaid (it prints one line and nothing else
// happens; purchase count stays 0). Only a test's own call to Unibiller.CompletePurchaseForTest completes a purchase.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UnibillState { SUCCESS }

public class PurchasableItem
{
	public string Id;
	public string name;
	public PurchasableItem(string id) { Id = id; name = id; }
}

namespace Unibill
{
	public class PurchaseEvent
	{
		public PurchasableItem PurchasedItem { get; private set; }
		public string Receipt { get; private set; }
		public PurchaseEvent(PurchasableItem item, string receipt) { PurchasedItem = item; Receipt = receipt; }
	}
}

public static class Unibiller
{
	static GameObject session;
	static Dictionary<string, int> purchaseCounts = new Dictionary<string, int>();
	public static event Action<UnibillState> onBillerReady;
	public static event Action<Unibill.PurchaseEvent> onPurchaseCompleteEvent;

	/// False again once the engine stand-in is reset (a fresh game); the handlers of the earlier game are dropped then.
	public static bool Initialised
	{
		get
		{
			if (session == null)
			{
				onBillerReady = null;
				onPurchaseCompleteEvent = null;
				purchaseCounts.Clear();
			}
			return session != null;
		}
	}

	public static void Initialise(object runtimeProducts)
	{
		session = new GameObject("Unibiller");
		StubEngine.Post(() => { if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS); });
	}

	public static void initiatePurchase(string productId, string developerPayload)
	{
		Console.WriteLine("Purchase not paid: " + productId);
	}

	public static int GetPurchaseCount(string productId)
	{
		int count;
		return purchaseCounts.TryGetValue(productId, out count) ? count : 0;
	}

	/// For tests only: completes a purchase of productId with a Google Play style receipt, as the store would after payment.
	public static void CompletePurchaseForTest(string productId)
	{
		purchaseCounts[productId] = GetPurchaseCount(productId) + 1;
		SimpleJSON.JSONClass order = new SimpleJSON.JSONClass();
		order["orderId"] = "TEST." + Guid.NewGuid();
		order["packageName"] = "test.package";
		order["productId"] = productId;
		order["purchaseState"] = "0";
		order["purchaseTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
		order["purchaseToken"] = Guid.NewGuid().ToString();
		SimpleJSON.JSONClass receipt = new SimpleJSON.JSONClass();
		receipt["json"] = order.ToString();
		if (onPurchaseCompleteEvent != null) onPurchaseCompleteEvent(new Unibill.PurchaseEvent(new PurchasableItem(productId), receipt.ToString()));
	}
}
