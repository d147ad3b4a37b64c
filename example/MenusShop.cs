using UnityEngine;

/// <summary>
/// The Menus level's shop "Panel Shop" under GAMEHUDUI, reached from the main menu's "ButtonShop": the wallet label
/// (UIGetCurrency); the list that UIShoppingList fills from Data/ShopItems, in ShopContent/UpgradeDraggablePanel,
/// which RunUI shows on the shop only; the restore button (UIRestoreIAP); and the coin shop "CoinShop", opened by
/// "ButtonGetCoins" and closed by its "ButtonClose" (UIButtonActivate), with the coin and star packs that
/// UICoinShoppingList fills from Data/CoinShopItems and Data/IAP. The rows are copies of three prefabs: an upgrade or
/// consumable (UIShopItem, its level pips and its buy button UIPurchaseShopItem), a product (UICoinShopItem and its
/// buy button UIPurchaseCoinsItem; the jersey row too) and a divider.
/// </summary>
public static class MenusShop
{
	public static void Build(GameObject hud)
	{
		Engine.RegisterPrefab("Shop/ShopItem", ShopItem);
		Engine.RegisterPrefab("Shop/CoinShopItem", CoinShopItem);
		Engine.RegisterPrefab("Shop/Divider", Scene.Divider);
		Scene.Transition("ButtonShop", hud.transform.Find("_Panel Main/LowerButtonContainer").gameObject, Panels.Main, Panels.Shop);
		GameObject panel = Scene.Panel("Panel Shop", hud);
		UILabel wallet = Scene.Label("WalletLabel", panel);
		wallet.gameObject.AddComponent<UIGetCurrency>();
		GameObject draggable = Scene.Panel("UpgradeDraggablePanel", Scene.Obj("ShopContent", panel));
		draggable.AddComponent<UIDraggablePanel>();
		UIShoppingList list = Scene.Add<UIShoppingList>("UIGridChild_ShoppingList", draggable);
		list.gameObject.AddComponent<UIGrid>();
		list.TablePath = "Data/ShopItems";
		list.ShoppingItems = new GameObject[0];
		list.WalletLabel = wallet;
		list.ListItem = (GameObject)Resources.Load("Shop/ShopItem");
		list.ListIAPItem = list.GetJerseyButton = (GameObject)Resources.Load("Shop/CoinShopItem");
		list.Divider = (GameObject)Resources.Load("Shop/Divider");
		Scene.Add<UIRestoreIAP>("ButtonRestore", panel);

		GameObject coins = Scene.Panel("CoinShop", panel);
		UICoinShoppingList packs = Scene.Add<UICoinShoppingList>("UIGridChild_CoinShoppingList", coins);
		packs.gameObject.AddComponent<UIGrid>();
		packs.CoinItemsTablePath = "Data/CoinShopItems";
		packs.IAPItemsTablePath = "Data/IAP";
		packs.ShoppingItems = new GameObject[0];
		packs.ListItem = list.ListIAPItem;
		Activate("ButtonGetCoins", panel, coins, true);
		Activate("ButtonClose", coins, coins, false);
		coins.SetActive(false);
		Scene.Transition("ButtonBack", panel, Panels.Shop, Panels.Main);
	}

	// A row for an upgrade (five pips, one for each level bought) or a consumable (its count on the buy button).
	static GameObject ShopItem()
	{
		UIShopItem item = Scene.Add<UIShopItem>("ShopItem", null);
		item.ItemLabel = Scene.Label("NameLabel", item.gameObject).gameObject;
		item.DescriptionLabel = Scene.Label("DescriptionLabel", item.gameObject).gameObject;
		item.ItemIcon = Scene.Add<UISprite>("Icon", item.gameObject).gameObject;
		item.PowerupBar = Scene.Obj("PowerupBar", item.gameObject);
		item.PowerupPips = new GameObject[5];
		for (int i = 0; i < item.PowerupPips.Length; i++)
		{
			item.PowerupPips[i] = Scene.Add<UISprite>("Pip" + i, item.PowerupBar).gameObject;
		}
		UIPurchaseShopItem buy = Scene.Add<UIPurchaseShopItem>("ButtonBuy", item.gameObject);
		buy.Button = Scene.Button(buy.gameObject);
		buy.ButtonLabel = Scene.Label("Label", buy.gameObject);
		buy.CountLabel = Scene.Label("CountLabel", buy.gameObject);
		item.BuyButton = buy.gameObject;
		return item.gameObject;
	}

	// A row for a product of the store: its price on the buy button, or "PURCHASED" once owned.
	static GameObject CoinShopItem()
	{
		UICoinShopItem item = Scene.Add<UICoinShopItem>("CoinShopItem", null);
		item.Title = Scene.Label("Title", item.gameObject);
		item.DescriptionLabel = Scene.Label("DescriptionLabel", item.gameObject);
		item.Icon = Scene.Add<UISprite>("Icon", item.gameObject);
		item.BuyButton = Scene.Add<UIPurchaseCoinsItem>("ButtonBuy", item.gameObject).gameObject;
		Scene.Button(item.BuyButton);
		item.PriceLabel = Scene.Label("PriceLabel", item.BuyButton);
		item.PurchasedLabel = Scene.Label("PurchasedLabel", item.BuyButton);
		item.PurchasedLabel.text = "PURCHASED";
		item.PurchasedLabel.gameObject.SetActive(false);
		return item.gameObject;
	}

	static void Activate(string name, GameObject parent, GameObject target, bool state)
	{
		UIButtonActivate button = Scene.Add<UIButtonActivate>(name, parent);
		button.targets = new GameObject[] { target };
		button.state = state;
	}
}
