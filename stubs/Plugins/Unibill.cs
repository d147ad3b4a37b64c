// Stand-in for the in-app billing SDK that the game calls as Unibiller (IAP.cs). There is no store: every purchase
// the game starts is answered unpaid (onPurchaseCancelled) and grants nothing; restoring restores nothing. Only a
// test's own call to Unibiller.CompletePurchaseForTest completes a purchase.
//
// The product list is the game's resource "unibillInventory" (src/Resources/unibillInventory.txt), read by
// Initialise: one product a line, "productId<TAB>name<TAB>price", the price a plain decimal number ("0.99"). Empty
// lines and lines starting with '#' are skipped. For example (a tab between the fields):
//     run.soft_tier1	Coin Pack Tier 1	0.99
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public enum UnibillState
{
	SUCCESS,
	SUCCESS_WITH_ERRORS,
	CRITICAL_ERROR,
}

public enum UnibillError
{
	INVENTORY_MISSING,
	INVENTORY_LINE_INVALID,
	PURCHASABLE_ID_UNKNOWN,
}

public class PurchasableItem
{
	public string Id;
	public string name;
	public decimal localizedPrice;

	internal PurchasableItem(string id, string name, decimal price)
	{
		Id = id;
		this.name = name;
		localizedPrice = price;
	}
}

public class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchasableItem> onPurchaseComplete;

	public static UnibillError[] Errors = new UnibillError[0];
	public static PurchasableItem[] AllPurchasableItems = new PurchasableItem[0];

	// Receipts of the completed purchases, by product id.
	static Dictionary<string, List<string>> mReceipts = new Dictionary<string, List<string>>();

	public static void Initialise()
	{
		List<UnibillError> errors = new List<UnibillError>();
		List<PurchasableItem> items = new List<PurchasableItem>();
		TextAsset inventory = Resources.Load("unibillInventory") as TextAsset;
		if (inventory == null)
			errors.Add(UnibillError.INVENTORY_MISSING);
		else
		{
			foreach (string raw in inventory.text.Split('\n'))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				string[] fields = line.Split('\t');
				decimal price;
				if (fields.Length != 3 || !decimal.TryParse(fields[2].Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out price))
				{
					errors.Add(UnibillError.INVENTORY_LINE_INVALID);
					continue;
				}
				items.Add(new PurchasableItem(fields[0].Trim(), fields[1].Trim(), price));
			}
		}
		AllPurchasableItems = items.ToArray();
		Errors = errors.ToArray();

		UnibillState state = UnibillState.SUCCESS;
		if (inventory == null)
			state = UnibillState.CRITICAL_ERROR;
		else if (errors.Count > 0)
			state = UnibillState.SUCCESS_WITH_ERRORS;
		Debug.Log("[Unibill] ready: " + state + ", " + items.Count + " products");
		if (onBillerReady != null)
			onBillerReady(state);
	}

	// No payment is ever taken: a known product is answered as cancelled, an unknown one as failed.
	public static void initiatePurchase(string purchasableId)
	{
		PurchasableItem item = Find(purchasableId);
		if (item == null)
		{
			Debug.Log("[Unibill] purchase of unknown product " + purchasableId + " failed");
			Errors = new List<UnibillError>(Errors) { UnibillError.PURCHASABLE_ID_UNKNOWN }.ToArray();
			if (onPurchaseFailed != null)
				onPurchaseFailed(new PurchasableItem(purchasableId, purchasableId, 0m));
			return;
		}
		Debug.Log("[Unibill] purchase of " + purchasableId + " not paid: cancelled");
		if (onPurchaseCancelled != null)
			onPurchaseCancelled(item);
	}

	public static void restoreTransactions()
	{
		Debug.Log("[Unibill] no transactions to restore");
		if (onTransactionsRestored != null)
			onTransactionsRestored(true);
	}

	public static int GetPurchaseCount(string purchasableId)
	{
		List<string> receipts;
		return purchasableId != null && mReceipts.TryGetValue(purchasableId, out receipts) ? receipts.Count : 0;
	}

	public static int GetPurchaseCount(PurchasableItem item)
	{
		return GetPurchaseCount(item.Id);
	}

	public static string[] GetAllPurchaseReceipts(PurchasableItem forItem)
	{
		List<string> receipts;
		return mReceipts.TryGetValue(forItem.Id, out receipts) ? receipts.ToArray() : new string[0];
	}

	// For tests only (nothing in the game or its start calls it): completes a purchase of a product of the
	// inventory as if it had been paid, records its receipt and fires onPurchaseComplete.
	public static void CompletePurchaseForTest(string purchasableId)
	{
		PurchasableItem item = Find(purchasableId);
		if (item == null)
			throw new ArgumentException("Not a product of the inventory: " + purchasableId);
		List<string> receipts;
		if (!mReceipts.TryGetValue(purchasableId, out receipts))
			mReceipts[purchasableId] = receipts = new List<string>();
		receipts.Add("test-receipt:" + purchasableId + ":" + (receipts.Count + 1));
		Debug.Log("[Unibill] test purchase of " + purchasableId + " completed");
		if (onPurchaseComplete != null)
			onPurchaseComplete(item);
	}

	static PurchasableItem Find(string purchasableId)
	{
		foreach (PurchasableItem item in AllPurchasableItems)
		{
			if (item.Id == purchasableId)
				return item;
		}
		return null;
	}
}
