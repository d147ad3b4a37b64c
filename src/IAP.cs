using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class IAP : MonoBehaviour
{
	public enum ItemClass {
		Invalid,
		Jersey,
		SoftCurrency,
		PremiumCurrency,
		CoinDoubler,
		PowerUpBundle,
	}
	
	public static CSVTable IAPTable = null;

	void Awake()
	{
		// Double check that Unibill is not initialized before calling Initialise
		if (Resources.Load ("unibillInventory") == null)
		{
			Debug.LogError ("IAP: You must define your purchasable inventory within the inventory editor!");
			gameObject.SetActive (false);
			return;
		}

        // Load the IAP table
		TextAsset textAsset = (TextAsset) Resources.Load("Data/IAP");
		if (textAsset != null)
		{
			IAPTable = new CSVTable(textAsset.text);
		}
		
		// Listen to all events for illustration purposes
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseCancelled += onCancelled;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseComplete += onPurchased;
		
		// Kick off the comms with the store with our inventory mapping
		Unibiller.Initialise ();
	}

	public static void InitiatePurchase (string item)
	{
		var isInternetReachable = Reachability.IsConnected();
		
		if (!isInternetReachable && !UIMessageDialog.IsShowing (MessageDialogType.IAPConnection))
		{
			UIMessageDialog.Show (MessageDialogType.IAPConnection, "Purchases require an internet connection. Please check your Settings.", true);
			return;
		}

		if (isInternetReachable)
		{
			if (!UIMessageDialog.IsShowing (MessageDialogType.IAPPurchaseInitiated))
			{
				UIMessageDialog.Show (MessageDialogType.IAPPurchaseInitiated, "Completing transaction...");
			}
	
			Unibiller.initiatePurchase (item);
		}
	}
	
	private static void FindPurchasableItems (int cost, ItemClass itemClass, out PurchasableItem outCheapestItem, out PurchasableItem outMostExpensiveItem)
	{
		outCheapestItem = null;
		int lowestReward = int.MaxValue;
		outMostExpensiveItem = null;
		int highestReward = 0;
		int playerCurrency = 0;
	
		// Obtain the player currency
		if (itemClass == ItemClass.PremiumCurrency)
			playerCurrency = Game.profile.GetStars ();
		else
			playerCurrency = Game.profile.GetCoins ();
		
		// Set the cheapest price available
		foreach (PurchasableItem item in Unibiller.AllPurchasableItems)
		{
			if (GetItemClass (item.Id) == itemClass)
			{
				// Find the item's details
				var details = FindItem (item.Id);
				if (details != null)
				{
					// Set the cheapest and the most expensive item series
					// Ensure that we filter out transactions where cost is greater than the amount to pay and the current play balance available
					int amountReward = int.Parse (details ["reward"]);
					if (playerCurrency + amountReward >= cost && amountReward < lowestReward)
					{
						outCheapestItem = item;
						lowestReward = amountReward;
					}
					// Just use the most expensive purchase to facilitate the purchase order
					if (amountReward > highestReward)
					{
						outMostExpensiveItem = item;
						highestReward = amountReward;
					}
				}
			}	
		}
	}

	public static string GetCheapestCurrencyPrice (int cost, IAP.ItemClass itemClass)
	{
		PurchasableItem cheapestItem, mostExpensiveItem;
		FindPurchasableItems (cost, itemClass, out cheapestItem, out mostExpensiveItem);
		
		PurchasableItem itemToPurchase = null;
		if (cheapestItem != null)
			itemToPurchase = cheapestItem;
		else if (mostExpensiveItem != null)
		{
			itemToPurchase = mostExpensiveItem;
			Debug.Log ("Couldn't find a cheap enough currency item!");
		}
		else
		{
			Debug.Log ("Couldn't find any currency items!");	
			return "0.00";
		}
		
		string itemToPurchaseName = itemToPurchase.name;
		
		if (itemToPurchaseName.Contains ("Tier 60"))
			return "99.99";

		if (itemToPurchaseName.Contains ("Tier 50"))
			return "49.99";
		
		if (itemToPurchaseName.Contains ("Tier 20"))
			return "19.99";
		
		if (itemToPurchaseName.Contains ("Tier 10"))
			return "9.99";
		
		if (itemToPurchaseName.Contains ("Tier 5"))
			return "4.99";
		
		if (itemToPurchaseName.Contains ("Tier 1"))
			return "0.99";
		
		return string.Empty;
	}	
	
	public static string GetCheapestItemName (int cost, IAP.ItemClass itemClass)
	{
		PurchasableItem cheapestItem, mostExpensiveItem;
		FindPurchasableItems (cost, ItemClass.PremiumCurrency, out cheapestItem, out mostExpensiveItem);
		
		PurchasableItem itemToPurchase = null;
		if (cheapestItem != null)
			itemToPurchase = cheapestItem;
		else if (mostExpensiveItem != null)
		{
			itemToPurchase = mostExpensiveItem;
			Debug.Log ("Couldn't find a cheap enough currency item!");
		}
		else
		{
			return "[No items available]";
		}

        string itemString = itemClass == ItemClass.PremiumCurrency ? "Star" : "Coin";
		string itemToPurchaseName = itemToPurchase.name;
		string itemDisplayString = string.Empty;
	
		if (itemToPurchaseName.Contains ("Tier 60"))
			itemDisplayString = "Champion " + itemString + " Pack ^^6";
		else if (itemToPurchaseName.Contains ("Tier 50"))
			itemDisplayString = "Super Bowl " + itemString + " Pack ^^5";
		else if (itemToPurchaseName.Contains ("Tier 20"))
			itemDisplayString = "Playoff " + itemString + " Pack ^^4";
		else if (itemToPurchaseName.Contains ("Tier 10"))
			itemDisplayString = "Competitor " + itemString + " Pack ^^3";
		else if (itemToPurchaseName.Contains ("Tier 5"))
			itemDisplayString = "Value " + itemString + " Pack ^^2";
		else if (itemToPurchaseName.Contains ("Tier 1"))
			itemDisplayString = itemString + " Pack ^^1";

		return itemDisplayString;
	}
	
	public static void InitiateCheapestCurrencyPurchase (int cost, ItemClass itemClass)
	{
		PurchasableItem cheapestItem, mostExpensiveItem;
		FindPurchasableItems (cost, itemClass, out cheapestItem, out mostExpensiveItem);
		
		if (cheapestItem != null)
		{
			InitiatePurchase (cheapestItem.Id);
		}
		else if (mostExpensiveItem != null)
		{
			InitiatePurchase (mostExpensiveItem.Id);
			Debug.Log ("Couldn't find a cheap enough currency item!");
		}
		else
		{
			return;
		}
	}
	
	public static void RestoreTransactions ()
	{
		Debug.Log ("IAP: Restoring transactions");
		
		UIMessageDialog.Show (MessageDialogType.IAPRestoreInProgress, "Restoring purchases...");
		
		Unibiller.restoreTransactions ();
	}
	
	public static bool IsPurchased (string productID)
	{
		var itemCount = Unibiller.GetPurchaseCount (productID);
		return itemCount > 0;
	}

	// EVENTS ======================================================================================

	private void onBillerReady (UnibillState state) 
	{
		Debug.Log ("IAP: onBillerReady:" + state);
		LogErrors ();
	}	
	
	private void onTransactionsRestored (bool success) 
	{
		Debug.Log ("IAP: Transactions restored: " + success);
		UIMessageDialog.Hide (MessageDialogType.IAPRestoreInProgress);
	}
	
	private void onPurchased (PurchasableItem item)
	{
		Debug.Log ("IAP: Purchase transaction completed: " + item.Id);
		Debug.Log (string.Format ("  {0} has now been purchased {1} times.", item.name, Unibiller.GetPurchaseCount (item)));

		UIMessageDialog.Hide (MessageDialogType.IAPPurchaseInitiated);
		
		// Attempt to reward purchase
		try
		{
			RewardPurchase (item.Id);
		}
		catch (Exception e)
		{
			Debug.Log ("IAP: Error while rewarding purchase: " + e.ToString ());			
		}
		
		// Notify 3rd party systems of purchase
		String receipt = GetLastReceipt (item);				

		// PhotonGateway
		try
		{
			Debug.Log ("IAPDATA: " + receipt);
			if (PGSDK.Instance != null)
			{
				var productId = item.Id;
				PGSDK.Instance.ReportIAPCompleted(productId, receipt);
			}
		}
		catch (Exception e)
		{
			Debug.Log ("IAP: Could not submit storeResponse to PG: " + e.ToString ());
		}
			
		// Google Analytics
		try
		{
			var ga_tracker = GameObject.Find ("GA_SystemTracker");
			if (ga_tracker)
			{
				var gameObjectManager = ga_tracker.GetComponent <GA_GameObjectManager> ();
				gameObjectManager.AnalyticEventIAP (item.Id, (float)item.localizedPrice);
			}				
		}
		catch (Exception e)
		{
			Debug.Log ("IAP: Could not submit storeResponse to GA: " + e.ToString ());
		}
		
		// Mobfox
		try
		{
			var rpcCaller = new RpcCaller ();
			rpcCaller.SetFunction ("verifyReceipt");
			rpcCaller.AddParameter ("playerId", Game.profile.GetSolleviaPlayerId ().ToString ());
			rpcCaller.AddParameter ("productId", item.Id);
			rpcCaller.AddParameter ("receiptData", receipt != null ? receipt : string.Empty);
			rpcCaller.sendRequest ();
		}
		catch (Exception e)
		{
			Debug.Log ("IAP: Could not submit storeResponse to MF: " + e.ToString ());
		}
		
		SaveData.Save ();
	}
	
	private void onCancelled (PurchasableItem item) 
	{
		Debug.Log ("IAP: Purchase cancelled: " + item.Id);
		
		UIMessageDialog.Hide (MessageDialogType.IAPPurchaseInitiated);
		UIMessageDialog.Hide (MessageDialogType.IAPRestoreInProgress);
	}
	
	private void onFailed (PurchasableItem item)
	{
		Debug.Log ("IAP: Purchase failed: " + item.Id);
		LogErrors ();
		
		UIMessageDialog.Hide (MessageDialogType.IAPPurchaseInitiated);
		UIMessageDialog.Hide (MessageDialogType.IAPRestoreInProgress);
	}

	// REWARD INTERNALS =============================================================================
	
	private bool RewardPurchase (String productID)
	{
		// Obtain item details
		Dictionary <string, string> table = FindItem (productID);
		
		if (table != null)
		{
			// Determine the type of item being purchased and reward the player accordingly
			var itemClass = GetItemClass (productID);
			
			if (itemClass == ItemClass.Jersey)
			{
				// Add a new jersey for the player
				Customize.RewardJersey (productID);
				
				// Update the shopping list to reflect the player's new jersey
				UpdateShoppingListPurchases ();
				
				Debug.Log ("Successfully rewarded jersey item " + productID);		
				return true;
			}
			
			if (itemClass == ItemClass.SoftCurrency)
			{
				// Add coin rewards to the player profile
				int	amount	= Convert.ToInt32 (table["reward"]);
				
				if (amount > 0)
				{
					Game.profile.AddCoins (amount);
					if (Game.ui != null)
					{
						Game.ui.DoUpdateWalletLabelEvent();
						Game.ui.UpdateContinueButtons();

                                        }
                                        Debug.Log("Successfully rewarded " + amount + " coins for soft currency item " + productID);
					return true;
				}
			}
			
			if (itemClass == ItemClass.PremiumCurrency)
			{
				// Add star rewards to the player profile
				int	amount	=	Convert.ToInt32 (table["reward"]);
				
				if (amount > 0)
				{
					Game.profile.AddStars (amount);
					if (Game.ui != null)
					{
						Game.ui.DoUpdateWalletLabelEvent();
						Game.ui.UpdateContinueButtons();
                    }
					Debug.Log ("Successfully rewarded " + amount + " stars for premium currency item " + productID);
					return true;
				}									
			}

			if (itemClass == ItemClass.CoinDoubler)
			{
				Game.profile.SetCoinDoublerPurchased ();
				
				// Update the shopping list to reflect the change
				UpdateShoppingListPurchases ();
				
				Debug.Log ("Successfully rewarded coin doubler item " + productID);
				return true;
			}
			
			if (itemClass == ItemClass.PowerUpBundle)
			{
				// Mark power up bundle as purchased
				Game.profile.PurchasePowerUpBundle ();
								
				// Update the shopping list to reflect the change
				UpdateShoppingListPurchases ();
				
				Debug.Log ("Successfully rewarded power up bundle item " + productID);
				return true;
			}
		}
		
		Debug.Log ("IAP: Could not reward purchase!");		
		return false;
	}
	
	public static void UpdateShoppingListPurchases ()
	{
		// Update shopping list
		var gameHudUi = GameObject.Find ("GAMEHUDUI");
		var shoppingListUi = gameHudUi.transform.Find ("Panel Shop/ShopContent/UpgradeDraggablePanel/UIGridChild_ShoppingList").gameObject;
		if (shoppingListUi)
		{				
			var uiComponent = shoppingListUi.GetComponent<UIShoppingList> ();
			if (uiComponent)
			{
				// Police the shopping list to ensure all purchases are marked
				uiComponent.UpdatePurchasedItems ();
			}
		}
	}
	
	private static string GetLastReceipt(PurchasableItem item)
	{
		var receipts = Unibiller.GetAllPurchaseReceipts (item);
		if (receipts != null && receipts.Length > 0)
		{
			return receipts [receipts.Length - 1];
		}
		return null;
	}

	public static ItemClass GetItemClass (string productID)
	{
		if (productID != null)
		{
			if (productID.Contains (".jersey_"))
			{
				return ItemClass.Jersey;
			}
			else if (productID.Contains (".soft_"))
			{
				return ItemClass.SoftCurrency;
			}
			else if (productID.Contains (".premium_"))
			{
				return ItemClass.PremiumCurrency;
			}
			else if (productID.Contains (".coindbl_"))
			{
				return ItemClass.CoinDoubler;
			}
			else if (productID.Contains (".pwrupbdle_"))
			{
				return ItemClass.PowerUpBundle;
			}
		}
		
		return ItemClass.Invalid;
	}
	
	// DEBUG =======================================================================================
	
	private static void LogAvailableItems ()
	{
#if DEBUG || IAP_TEST
		foreach (var item in Unibiller.AllPurchasableItems)
		{
			Debug.Log ("IAP: Purchasable item: " + item.Id);
		}
#endif
	}

	private static void LogErrors ()
	{
		string outString = string.Empty;
		int count = 0;
		
		if (Unibiller.Errors != null)
		{		
			count = Unibiller.Errors.Length;
			foreach (var error in Unibiller.Errors) 
			{
				outString += "  " + error.ToString () + Environment.NewLine;
			}
		}
		
		Debug.Log ("Unibill errors (" + count + "):" + Environment.NewLine + outString);
	}
	
	// PARSER ======================================================================================
	
	public static Dictionary <string, string> FindItem (string productID)
	{
	    if (IAPTable != null)
	    {
		    for (int i = 1; i <= IAPTable.Count; i++)
		    {
		        var item = i.ToString ();
		        
		        var itemProductID = IAPTable [item] ["productID"];
		        if (string.Compare (productID, itemProductID, StringComparison.OrdinalIgnoreCase) == 0)
		        {
		            return IAPTable [item];
		        }
		    }
	    }

		return null;
	}
	
	public static void UpdateWalletLabels ()
	{
		Game.ui.DoUpdateWalletLabelEvent ();
	}	
}
