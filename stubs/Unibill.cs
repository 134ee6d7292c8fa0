// Stand-in for the Unibill billing plugin: no store here, purchases fail unless a test lets one through.
using UnityEngine;
using System;
using System.Collections.Generic;
using Unibill;

public class PurchasableItem {
	public string Id;
	public string localizedPriceString;
}

public static class Unibiller {
	public static event Action<PurchasableItem> onPurchaseComplete;
	public static event Action<PurchaseFailedEvent> onPurchaseFailed;
	public static event Action<PurchasableItem> onPurchaseDeferred;
	public static event Action<UnibillState> onBillerReady;
	public static PurchasableItem[] AllPurchasableItems = new PurchasableItem[0];
	static bool allowNext;

	public static void Initialise(List<ProductDefinition> products) {
		AllPurchasableItems = products.ConvertAll(p => new PurchasableItem { Id = p.Id }).ToArray();
		// This stub reports readiness at once, inside Initialise; the real Unibill raises
		// onBillerReady later, after the store responds.
		onBillerReady?.Invoke(products.Count == 0 ? UnibillState.CRITICAL_ERROR : UnibillState.SUCCESS);
	}

	public static PurchasableItem GetPurchasableItemById(string id) {
		return Array.Find(AllPurchasableItems, i => i.Id == id);
	}

	public static void initiatePurchase(PurchasableItem item, string payload) {
		if (allowNext) {
			allowNext = false;
			onPurchaseComplete?.Invoke(item);
		} else {
			onPurchaseFailed?.Invoke(new PurchaseFailedEvent(item));
		}
	}

	// Test hook: the next purchase is paid.
	public static void AllowNextPurchase() {
		allowNext = true;
	}

	// Balances live in PlayerPrefs, so PlayerPrefs.DeleteAll wipes them like a device reset.
	public static decimal GetCurrencyBalance(string id) {
		return decimal.Parse(PlayerPrefs.GetString("Currency_" + id, "0"));
	}

	public static void CreditBalance(string id, decimal amount) {
		PlayerPrefs.SetString("Currency_" + id, (GetCurrencyBalance(id) + amount).ToString());
	}

	public static bool DebitBalance(string id, decimal amount) {
		if (GetCurrencyBalance(id) < amount)
			return false;
		CreditBalance(id, -amount);
		return true;
	}
}

namespace Unibill {
	public enum PurchaseType { Consumable, NonConsumable }
	public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

	public class ProductDefinition {
		public string Id;
		/// <summary>
		/// This stub drops the purchase type; the real definition keeps it.
		/// </summary>
		public ProductDefinition(string id, PurchaseType type) {
			Id = id;
		}
	}

	public class PurchaseFailedEvent {
		public PurchasableItem Item;
		public PurchaseFailedEvent(PurchasableItem item) {
			Item = item;
		}
	}
}
