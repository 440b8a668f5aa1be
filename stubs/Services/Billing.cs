// Stand-in for Google Play in-app billing (Prime31 GoogleIAB): a plain stand-in that answers unpaid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class GooglePurchase {

	public enum GooglePurchaseState { Purchased, Refunded }

	public string productId;
	public GooglePurchaseState purchaseState;

	public GooglePurchase(string productId, GooglePurchaseState purchaseState) {
		this.productId = productId;
		this.purchaseState = purchaseState;
	}

	// How the scripts' log shows it, e.g. "removeads (Purchased)".
	public override string ToString() {
		return productId + " (" + purchaseState + ")";
	}
}

// A product on sale: the scripts only log the list of them, so it carries nothing.
public class GoogleSkuInfo {
}

public static class GoogleIABManager {

// Some events are never raised by the stand-in.
#pragma warning disable 414
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;
#pragma warning restore 414

	internal static void RaiseBillingSupported() {
		if (billingSupportedEvent != null) billingSupportedEvent();
	}

	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) {
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
	}

	internal static void RaisePurchaseSucceeded(GooglePurchase purchase) {
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
	}

	internal static void RaisePurchaseFailed(string error) {
		if (purchaseFailedEvent != null) purchaseFailedEvent(error);
	}

	internal static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase) {
		if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
	}

	// Host.Reset(): no listener from an earlier run stays subscribed.
	internal static void HostReset() {
		billingSupportedEvent = null;
		billingNotSupportedEvent = null;
		queryInventorySucceededEvent = null;
		queryInventoryFailedEvent = null;
		purchaseCompleteAwaitingVerificationEvent = null;
		purchaseSucceededEvent = null;
		purchaseFailedEvent = null;
		consumePurchaseSucceededEvent = null;
		consumePurchaseFailedEvent = null;
	}
}

public static class GoogleIAB {

	private static readonly List<GooglePurchase> inventory = new List<GooglePurchase>();
	private static readonly List<string> purchases = new List<string>();
	private static readonly List<string> consumed = new List<string>();
	private static bool allowNextPurchase;

	// What the game asked for, for the host to read.
	public static string lastInitKey { get; private set; }
	public static List<string> purchaseRequests { get { return purchases; } }
	public static List<string> consumedSkus { get { return consumed; } }

	public static void init(string publicKey) {
		lastInitKey = publicKey;
		Host.Later(GoogleIABManager.RaiseBillingSupported);
	}

	// Succeeds with the owned items among skus (none unless a test put some there).
	public static void queryInventory(string[] skus) {
		List<GooglePurchase> owned = new List<GooglePurchase>();
		List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
		foreach (string sku in skus) {
			infos.Add(new GoogleSkuInfo());
			foreach (GooglePurchase purchase in inventory) {
				if (purchase.productId == sku) owned.Add(purchase);
			}
		}
		Host.Later(() => GoogleIABManager.RaiseQueryInventorySucceeded(owned, infos));
	}

	// Fails, unpaid, unless a test allowed this one purchase.
	public static void purchaseProduct(string sku) {
		purchases.Add(sku);
		if (allowNextPurchase) {
			allowNextPurchase = false;
			GooglePurchase purchase = new GooglePurchase(sku, GooglePurchase.GooglePurchaseState.Purchased);
			SetOwned(purchase);
			Host.Later(() => GoogleIABManager.RaisePurchaseSucceeded(purchase));
		} else {
			Host.Later(() => GoogleIABManager.RaisePurchaseFailed("unpaid"));
		}
	}

	public static void consumeProduct(string sku) {
		consumed.Add(sku);
		GooglePurchase purchase = Find(sku);
		if (purchase != null && purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased) {
			inventory.Remove(purchase);
		}
		if (purchase == null) purchase = new GooglePurchase(sku, GooglePurchase.GooglePurchaseState.Purchased);
		Host.Later(() => GoogleIABManager.RaiseConsumePurchaseSucceeded(purchase));
	}

	// Test only: puts an item in the inventory with the given state (replacing one with the same id).
	public static void TestSetInventory(string productId, GooglePurchase.GooglePurchaseState state) {
		SetOwned(new GooglePurchase(productId, state));
	}

	// Test only: the next purchaseProduct succeeds, once.
	public static void TestAllowNextPurchase() {
		allowNextPurchase = true;
	}

	private static GooglePurchase Find(string sku) {
		foreach (GooglePurchase purchase in inventory) {
			if (purchase.productId == sku) return purchase;
		}
		return null;
	}

	private static void SetOwned(GooglePurchase purchase) {
		GooglePurchase old = Find(purchase.productId);
		if (old != null) inventory.Remove(old);
		inventory.Add(purchase);
	}

	internal static void HostReset() {
		inventory.Clear();
		purchases.Clear();
		consumed.Clear();
		allowNextPurchase = false;
		lastInitKey = null;
	}
}

namespace Prime31 {

	public static class Utils {

		// Logs an object; a list is logged item by item.
		public static void logObject(object obj) {
			Debug.Log(Describe(obj));
		}

		private static string Describe(object obj) {
			if (obj == null) return "null";
			if (obj is string || !(obj is IEnumerable)) return obj.ToString();
			StringBuilder text = new StringBuilder("[");
			bool first = true;
			foreach (object item in (IEnumerable)obj) {
				if (!first) text.Append(", ");
				text.Append(Describe(item));
				first = false;
			}
			return text.Append("]").ToString();
		}
	}
}
