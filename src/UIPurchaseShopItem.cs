/*
 * One shop row for a powerup. SetButton fills in the type, levels, price text, owned count and
 * wallet label, and OnClick spends coins through the profile. If coins fall short of Cost, a
 * currency purchase is offered instead. After a successful purchase, the parent UIShopItem
 * refreshes and the wallet label shows the new balance.
 */
using UnityEngine;

public class UIPurchaseShopItem : MonoBehaviour
{
	public ePowerupType PurchasePowerupType;
	public string		PurchasePowerupName;
	public int			PurchaseCurrentLevel;
	public int			PurchaseNextLevel;
	public bool			PurchaseConsumable;

	public string		LabelPrice;	
	public int			Cost;
	public UIButton		Button;
	public UILabel		ButtonLabel;
	public UILabel 		CountLabel;
	public UILabel		WalletLabel;
	public GameObject	CoinShopButton;
	
	public void SetWalletLabel(UILabel walletLabel)
	{
		WalletLabel = walletLabel;
	}
	
	public void SetWalletText(string text)
	{
		if(WalletLabel != null)
		{
			WalletLabel.text = "^^$ " + text;
			WalletLabel.MarkAsChanged();
		}		
	}
	
	public void SetButton(ePowerupType type, string pName, int cLvl, int nLvl, int cost, bool available, bool consumable, UILabel walletLabel)
	{	
		PurchasePowerupType = type;
		PurchasePowerupName = pName;
		PurchaseCurrentLevel = cLvl;
		PurchaseNextLevel = nLvl;
		PurchaseConsumable = consumable;
		
		SetWalletLabel(walletLabel);
		
		// "#,##0" groups thousands, so 12500 becomes "12,500".
		LabelPrice = cost.ToString("#,##0");
		if(CountLabel)
		{
			if(consumable)
			{
				CountLabel.text = Game.profile.GetConsumablePowerupCount(type).ToString();
			}
			else
			{
				CountLabel.text = "";
			}
		}
		
		if (available == true)
		{
			// Cost changes only when the item is available; otherwise the button reads Max and is
			// disabled.
			Cost = cost;
			ButtonLabel.text = this.LabelPrice;
			Button.isEnabled = true;
		}
		else
		{
			ButtonLabel.text = "Max";
			Button.isEnabled = false;
		}
	}
	
	void Update ()
	{	
	}
	
	public void OnClick()
	{
		int coins = Game.profile.GetCoins();
		
		if(coins < Cost)
		{
			IAP.InitiateCheapestCurrencyPurchase(Cost, IAP.ItemClass.SoftCurrency);
		}
		else
		{		    			
			// This shows the balance from before the purchase; the label is rewritten once a
			// purchase succeeds.
			SetWalletText(coins.ToString("#,##0"));			
						
			bool success = false;
			
			if(this.PurchaseConsumable)
			{
				success = Game.profile.PurchaseConsumablePowerup(PurchasePowerupType);
			}
			else
			{
				success = Game.profile.PurchasePowerupLevel(PurchasePowerupType);
			}
			
			if(success)
			{
				UIShopItem shopItem = this.transform.parent.GetComponent<UIShopItem>();
				
				if(shopItem)
				{
					shopItem.Refresh();
				}

				WalletLabel.text = "^^$ " + Game.profile.GetCoins().ToString("#,##0");	
			}
		}
	}
}
