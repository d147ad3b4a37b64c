/*
 * Loads a CSV text resource into ShoppingTable and turns each row, looked up by its index as a
 * string key, into one child object of this grid. Start calls UpdateShoppingList. That method
 * builds the children only while ShoppingItems is empty, so later calls reuse them. It then
 * repositions the grid, requests a wallet label refresh and runs UpdatePurchasedItems to mark
 * owned coin-shop items. OnEnable refreshes the upgrade items each time the panel is enabled. All
 * builders read the shared ShoppingTable, so it must be loaded before any of them run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// Builds the shop grid once from a CSV table: row 0 is always the current team's jersey, "divider"
/// rows become headers, rows with a productID other than "none"/empty become coin packs, and the rest are
/// power-up upgrades.
/// </summary>
public class UIShoppingList : MonoBehaviour
{
    /// <summary>
    /// Prefab for power-up upgrade rows; its instance must carry a UIShopItem component, which
    /// BuildShoppingItem fills in.
    /// </summary>
    public GameObject ListItem;
    /// <summary>
    /// Prefab for coin-pack rows; BuildShoppingItemIAP expects a UICoinShopItem component on it.
    /// </summary>
    public GameObject ListIAPItem;
    public GameObject Divider;
    /// <summary>
    /// Prefab used only for row 0, the team jersey item; it also needs a UICoinShopItem component.
    /// </summary>
    public GameObject GetJerseyButton;

    public string TablePath;
    public CSVTable ShoppingTable;
    /// <summary>
    /// One entry per table row, in row order; an entry is null where an IAP builder found no
    /// matching catalogue product.
    /// </summary>
    public GameObject[] ShoppingItems;
    public UILabel WalletLabel;


	// Use this for initialization
	void Start () 
    {
        UpdateShoppingList();
	}

    // Build the Shopping List from a text resource
    public CSVTable LoadShoppingList(string path)
    {
        // The cast assumes the asset exists and is a TextAsset; if Resources.Load returns null,
        // reading itemsText.text throws.
        TextAsset itemsText = (TextAsset)Resources.Load(path);
        CSVTable table = new CSVTable(itemsText.text);
        return table;
    }

    GameObject BuildDivider(int i, Transform parent)
    {
        GameObject dividerObject = Instantiate(Divider) as GameObject;
        // Set the Name to the index so we retrieve the proper item later
        dividerObject.name = i.ToString("D2");
        // After parenting, scale is forced to 1 and z to -1; x and y stay at 0 for the grid's
        // Reposition call in UpdateShoppingList to arrange.
        dividerObject.transform.parent = parent;
        dividerObject.transform.localScale = new Vector3(1,1,1);
		dividerObject.transform.localPosition = new Vector3(0,0,-1);

        Transform dividerLabel = dividerObject.transform.FindChild("DividerLabel");
        UILabel label = dividerLabel.GetComponent<UILabel>();
		// The D2 padding only affects the object name, so row 7 is named "07" while the table key
		// stays "7".
		label.text = ShoppingTable[i.ToString()]["name"];

        return dividerObject;
    }

    GameObject BuildShoppingItem(int i, Transform parent)
    {
        GameObject newListItem = Instantiate(ListItem) as GameObject;
        // Set the Name to the index so we retrieve the proper item later
        newListItem.name = i.ToString("D2")+"_shopItem";
        newListItem.transform.parent = parent;
        newListItem.transform.localScale = new Vector3(1,1,1);
		newListItem.transform.localPosition = new Vector3(0,0,-1);


        UIShopItem shopItem = newListItem.GetComponent<UIShopItem>();

        string ind = i.ToString();
        // Create variable to hold the type from the shopList
        string name = ShoppingTable[ind]["name"].ToString();
        string powerupType = ShoppingTable[ind]["PowerupType"]; 
        // Reads the current owned level of this power-up from the profile, using the same
        // PowerupType column text.
        int powerupLevel  = Game.profile.GetPowerupLevel(ShoppingTable[i.ToString()]["PowerupType"]);

        // Enum.Parse throws unless the column holds the name of an ePowerupType member, so every
        // non-divider, non-IAP row after row 0 must name one.
        ePowerupType iPowerupType = (ePowerupType)System.Enum.Parse(typeof(ePowerupType), powerupType );
		string desc = ShoppingTable[ind]["description"];
 		string iconName = ShoppingTable[ind]["icon"];
 
        // Only a cell comparing equal to "true" makes the item consumable; anything else,
        // including an empty cell, counts as an upgrade.
        bool itemConsumable = ((ShoppingTable[ind]["consumable"].CompareTo("true") == 0));

 		string productID = ShoppingTable[ind]["productID"];
        if (productID == "none" || productID == string.Empty)
        {
            productID = null;
        }
        // Upgrades are priced from the current level. Consumables replace that with a fixed cost
        // for their power-up type, so their level does not affect the price.
        int cost = MarketCost.GetUpgradePowerUpCost(powerupLevel);
        if (itemConsumable)
            cost = MarketCost.GetConsumablePowerUpCost(iPowerupType);

        shopItem.SetShopItem(name, iPowerupType,  desc, cost, powerupLevel, iconName, itemConsumable, WalletLabel);
        return newListItem;
    }

    GameObject BuildShoppingItemIAP(int i, Transform parent)
    {
        string ind = i.ToString();
        string desc = ShoppingTable[ind]["description"];
        string productID = ShoppingTable[ind]["productID"];
        string iconName = ShoppingTable[ind]["icon"];

        // A null result from the catalogue lookup returns null, leaving a null slot in
        // ShoppingItems that UpdatePurchasedItems and OnEnable skip.
        Dictionary<string, string> coinData = IAP.FindItem(productID);
        if (coinData != null)
        {
            string title = coinData["name"];
            // The price is shown with a "$" prefix, so "0.99" becomes "$0.99". int.Parse throws if
            // reward is not a whole number.
            string price = "$" + coinData["price"];
            int coins = int.Parse(coinData["reward"]);

            GameObject newListItem = Instantiate(ListIAPItem) as GameObject;
            newListItem.name = i.ToString("D2") + "_CoinShopItem";
            newListItem.transform.parent = parent;
            newListItem.transform.localScale = new Vector3(1, 1, 1);
            newListItem.transform.localPosition = new Vector3(0, 0, -1);

            UICoinShopItem coinShopItem = newListItem.GetComponent<UICoinShopItem>();
            coinShopItem.SetShopItem(title, desc, price, iconName, coins, productID);
            return newListItem;
        }
        return null;
    }

    GameObject BuildJerseyItemIAP(int i, Transform parent)
    {
        // Special Items: Get Current Team's jersey.
        Customize.LoadJerseys();

        string ind = i.ToString();
        string desc = ShoppingTable[ind]["description"];

        int team = Game.profile.GetTeam();
        // The product comes from the jersey entry for the player's current team, keyed by the team
        // number as a string. The table row supplies only the description.
        string productID = Customize.jerseys[team.ToString()]["productID"];

        string iconName = Customize.GetTeamIcon(team);

        Dictionary<string, string> coinData = IAP.FindItem(productID);
        if (coinData != null)
        {
            string title = coinData["name"];
            string price = "$" + coinData["price"];
            int coins = int.Parse(coinData["reward"]);

            GameObject newListItem = Instantiate(GetJerseyButton) as GameObject;
            newListItem.name = i.ToString("D2") + "_CoinShopItem";
            newListItem.transform.parent = parent;
            newListItem.transform.localScale = new Vector3(1, 1, 1);
            newListItem.transform.localPosition = new Vector3(0, 0, -1);

            UICoinShopItem coinShopItem = newListItem.GetComponent<UICoinShopItem>();
            coinShopItem.SetShopItem(title, desc, price, iconName, coins, productID);
            return newListItem;
        }
        return null;
    }
    // Start building the list of items
    public void UpdateShoppingList()
    {
        // Load list from a text file
        ShoppingTable = LoadShoppingList(TablePath);

        // Fill the UI List with items from the ShoppingTable
        if (ShoppingItems.Length < 1)
        {
            // The array is sized to the full row count, dividers included, so each item's array
            // index equals its table row.
            ShoppingItems = new GameObject[ShoppingTable.Count];

            for (int i = 0; i < ShoppingTable.Count; i++)
            {
                bool isDivider = (ShoppingTable[i.ToString()]["PowerupType"] =="divider");
                // An empty productID counts as "none" here, as in BuildShoppingItem.
                bool isIAP = (ShoppingTable[i.ToString()]["productID"] != "none" && ShoppingTable[i.ToString()]["productID"] != string.Empty);
                // Row 0 always becomes the jersey item, whatever its PowerupType or productID
                // columns hold.
                if (i == 0) // jersey "special" shop item
                {
                    ShoppingItems[i] = BuildJerseyItemIAP(i, transform);
                }
                else
                {
                    if (isDivider)
                        ShoppingItems[i] = BuildDivider(i, transform);
                    else if (isIAP)
                        ShoppingItems[i] = BuildShoppingItemIAP(i, transform);
                    else
                        ShoppingItems[i] = BuildShoppingItem(i, transform);
                }
            }
        }

        // Call reposition/Resetposition
        UIGrid grid = GetComponent<UIGrid>();
        grid.Reposition();
        UIListUtils.ResetPosition(gameObject);

        // The wallet refresh is requested only when a wallet label is assigned and the game UI
        // exists.
        if (WalletLabel != null && Game.ui != null)
        {
            Game.ui.DoUpdateWalletLabelEvent();
        }

        // Runs on every call, even when the items already existed, so purchase marks follow the
        // current profile.
        UpdatePurchasedItems();
    }

    public void UpdatePurchasedItems()
    {
        // Loop through to configure purchased items
        foreach (GameObject shopItem in ShoppingItems)
        {
            if (shopItem)
            {
                UICoinShopItem itemComponent = shopItem.GetComponent<UICoinShopItem>();

                // Only coin-shop items with a product ID are checked; upgrade rows carry
                // UIShopItem instead and are passed over.
                if ((itemComponent != null) && (itemComponent.ProductID != null))
                {
                    IAP.ItemClass itemClass = IAP.GetItemClass(itemComponent.ProductID);
                    // Coin doubler and power-up bundle items are only ever set to purchased here,
                    // never back to unpurchased.
                    if (itemClass == IAP.ItemClass.CoinDoubler)
                    {
                        if (Game.profile.GetCoinDoublerPurchased())
                        {
                            itemComponent.SetPurchased(true);
                        }
                    }
                    else if (itemClass == IAP.ItemClass.PowerUpBundle)
                    {
                        if (Game.profile.PowerUpBundlePurchased() == true)
                        {
                            itemComponent.SetPurchased(true);
                        }
                    }
                    else if (itemClass == IAP.ItemClass.Jersey)
                    {
                        // Jersey items are refilled from the current team on each call, so a team
                        // change since the list was built updates the product, icon and title.
                        int team = Game.profile.GetTeam();
                        itemComponent.SetProductID(Customize.jerseys[team.ToString()]["productID"]);
                        itemComponent.SetIcon(Customize.GetTeamIcon(team));
                        itemComponent.SetTitle(Customize.GetTeamLabel(team));

                        if (team == 0)
                        {
                            // can't buy team 0 jersey
                            itemComponent.SetPurchased(true);
                        }
                        else 
                        {
                        // For teams other than 0, the purchased state follows ownership in both
                        // directions, unlike the other item classes.
                        if (Game.profile.JerseyIsOwned(team))
                            itemComponent.SetPurchased(true);
                        else
                            itemComponent.SetPurchased(false);
                           
                        }
                        
                    }
                }
            }
        }
    }

    /// <summary>
    /// Coin-shop items have no UIShopItem and are skipped. If the list has not been built yet, the
    /// array can be empty and the loop does nothing.
    /// </summary>
    public void OnEnable()
    {
        // update upgrade-ness of the shoppingList items
        foreach (GameObject shopItem in ShoppingItems)
        {
            if (shopItem)
            {
                UIShopItem itemComponent = shopItem.GetComponent<UIShopItem>();
                if (itemComponent)
                {
                    itemComponent.Refresh();
                }
            }
        }
    }
}
