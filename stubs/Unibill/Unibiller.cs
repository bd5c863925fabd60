// Stand-in for Unibill (in-app purchases): no store is reached; every purchase answers unpaid (failed) on the
// next frame. Only a test's own call, CompletePurchaseForTest, completes one. Counts are kept in PlayerPrefs.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PurchaseEvent
{
	public readonly string productId;
	public PurchaseEvent(string productId) { this.productId = productId; }
}

public static class Unibiller
{
	class Pending { public int frame; public string id; public Action fire; }
	static readonly List<Pending> pending = new List<Pending>();
	public static event Action<bool> onBillerReady;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<string> onPurchaseFailed;
	public static event Action<bool> onTransactionsRestored;

	static Unibiller() { EngineLoop.Updating += Pump; EngineLoop.Resetting += pending.Clear; }

	public static void Initialise() { Later(null, () => Fire(onBillerReady, true)); }
	public static void initiatePurchase(string productId)
	{
		Later(productId, () => { Debug.Log("Unibill: purchase of " + productId + " not paid"); Fire(onPurchaseFailed, productId); });
	}
	public static void restoreTransactions() { Later(null, () => Fire(onTransactionsRestored, true)); }
	public static int GetPurchaseCount(string productId) { return PlayerPrefs.GetInt("Unibill." + productId); }
	public static int GetTotalPurchaseCount() { return PlayerPrefs.GetInt("Unibill.total"); }

	// Test hook: the player pays for the product (its pending purchase, if any, succeeds).
	public static void CompletePurchaseForTest(string productId)
	{
		pending.RemoveAll(p => p.id == productId);
		PlayerPrefs.SetInt("Unibill." + productId, GetPurchaseCount(productId) + 1);
		PlayerPrefs.SetInt("Unibill.total", GetTotalPurchaseCount() + 1);
		Debug.Log("Unibill: purchase of " + productId + " completed");
		Fire(onPurchaseCompleteEvent, new PurchaseEvent(productId));
	}

	static void Later(string id, Action fire) { pending.Add(new Pending { frame = EngineLoop.FrameCount + 1, id = id, fire = fire }); }
	static void Pump()
	{
		foreach (var p in pending.ToArray()) if (p.frame <= EngineLoop.FrameCount && pending.Remove(p)) p.fire();
	}
	// Handlers of destroyed objects are skipped.
	static void Fire<T>(Action<T> d, T arg)
	{
		if (d != null) foreach (Action<T> h in d.GetInvocationList()) if (!(h.Target is UnityEngine.Object o) || o) h(arg);
	}
}
