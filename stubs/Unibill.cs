// Stand-in for Unibill, the in-app billing library: it reads the inventory from Resources and
// answers on a later frame, as a store does. It answers unpaid: a purchase fails and a restore
// restores nothing. Only a test's own call (answersPaid) makes it answer paid.
using System;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem {
	public string Id { get; private set; }
	public PurchasableItem(string id) { Id = id; }
}

namespace Unibill {
	public class PurchaseEvent {
		public PurchasableItem PurchasedItem { get; private set; }
		public PurchaseEvent(PurchasableItem item) { PurchasedItem = item; }
	}

	public class PurchaseFailedEvent {
		public PurchasableItem PurchasedItem { get; private set; }
		public PurchaseFailedEvent(PurchasableItem item) { PurchasedItem = item; }
	}
}

public static class Unibiller {
	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<Unibill.PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<Unibill.PurchaseFailedEvent> onPurchaseFailed;
	public static event Action<PurchasableItem> onPurchaseRefunded;

	/// <summary>Set by a test's own call only: the store then answers paid.</summary>
	public static bool answersPaid;
	static PurchasableItem[] items = new PurchasableItem[0];

	/// <summary>Reads the products' ids from Resources/unibillInventory.json.</summary>
	public static void Initialise(object inventory) {
		TextAsset asset = Resources.Load<TextAsset>("unibillInventory.json");
		items = asset == null ? new PurchasableItem[0] : JsonDocument.Parse(asset.text).RootElement.GetProperty("items").EnumerateArray().Select(item => new PurchasableItem(item.GetProperty("id").GetString())).ToArray();
		Console.WriteLine("Unibill: initialised with " + items.Length + " products");
		Later(() => onBillerReady?.Invoke(asset == null ? UnibillState.CRITICAL_ERROR : UnibillState.SUCCESS));
	}

	public static PurchasableItem GetPurchasableItemById(string id) {
		return items.FirstOrDefault(item => item.Id == id);
	}

	public static void initiatePurchase(PurchasableItem item, string developerPayload) {
		Console.WriteLine("Unibill: purchase of " + item.Id + (answersPaid ? ", paid" : ", unpaid"));
		if (answersPaid) Later(() => onPurchaseCompleteEvent?.Invoke(new Unibill.PurchaseEvent(item)));
		else Later(() => onPurchaseFailed?.Invoke(new Unibill.PurchaseFailedEvent(item)));
	}

	public static void restoreTransactions() {
		Console.WriteLine("Unibill: restore" + (answersPaid ? ", paid" : ", nothing to restore"));
		Later(() => {
			if (answersPaid) foreach (PurchasableItem item in items) onPurchaseCompleteEvent?.Invoke(new Unibill.PurchaseEvent(item));
			onTransactionsRestored?.Invoke(true);
		});
	}

	static void Later(Action answer) { PlayerLoop.nextFrame.Add(answer); }

	internal static void Reset() {
		onBillerReady = null;
		onTransactionsRestored = null;
		onPurchaseCompleteEvent = null;
		onPurchaseFailed = null;
		onPurchaseRefunded = null;
		answersPaid = false;
	}
}
