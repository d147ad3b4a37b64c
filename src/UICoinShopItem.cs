/*
 * Displays one coin-shop entry. A caller fills its labels and icon with SetShopItem, which also
 * passes the product ID to the UIPurchaseCoinsItem on the buy button so the button knows what to
 * buy. SetPurchased later switches the entry between its buyable and purchased look, and
 * SetProductID can re-point the button without touching the text.
 */
using UnityEngine;

public class UICoinShopItem : MonoBehaviour
{
	
	public UILabel Title;
	public UILabel PriceLabel;
	public UILabel PurchasedLabel;
	public UILabel DescriptionLabel;
	public UISprite Icon;
	public GameObject BuyButton;
	public int Coins;
	public string ProductID;
	public bool doubleCoins;

	/// <summary>
	/// Title, DescriptionLabel, PriceLabel and Icon are used without null checks, so they must be
	/// assigned. BuyButton and its UIPurchaseCoinsItem are optional.
	/// </summary>
	public void SetShopItem(string title, string description, string price, string iconName, int coins, string productID)
	{
		Title.text = title;
		DescriptionLabel.text = description;
		PriceLabel.text = price;
		Icon.spriteName = iconName;
		Coins = coins;
		ProductID = productID;
		
		if (BuyButton != null)
		{
			UIPurchaseCoinsItem purchaseItem = (UIPurchaseCoinsItem)BuyButton.GetComponent("UIPurchaseCoinsItem");
			if (purchaseItem != null)
				purchaseItem.SetButton(productID);
		}
	}
	
	

	/// <summary>
	/// True disables the buy button and shows PurchasedLabel in place of PriceLabel, and false
	/// reverses both. The label swap is skipped unless both labels are assigned.
	/// </summary>
	public void SetPurchased(bool state)
	{
		if (BuyButton != null)
		{
			UIButton button = (UIButton)BuyButton.GetComponent("UIButton");
			if (button != null)
				button.isEnabled = !state;
		}
		
		if (PriceLabel != null && PurchasedLabel != null)
		{
			NGUITools.SetActive(PriceLabel.gameObject, !state);
			NGUITools.SetActive(PurchasedLabel.gameObject, state);
		}
	}
	
	public void SetTitle(string newTitle)
	{
		// The scale is reset to 45 by 45 on every call, which overrides any scale set on the
		// prefab.
		Title.transform.localScale = new Vector3(45, 45, 1);
		Title.text = newTitle;
	}
	
	public void SetIcon(string newSprite)
	{
		Icon.spriteName = newSprite;
	}
	
	public void SetProductID(string productID)
	{
		ProductID = productID;
		
		if (BuyButton != null)
		{
			UIPurchaseCoinsItem purchaseItem = (UIPurchaseCoinsItem)BuyButton.GetComponent("UIPurchaseCoinsItem");
			if (purchaseItem != null)
				purchaseItem.SetButton(productID);
		}
	}	
}
