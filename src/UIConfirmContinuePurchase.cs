/*
 * Fills the not-enough-stars dialog with the cheapest premium-currency purchase that covers the
 * current run's continue cost.
 */
using UnityEngine;

public class UIConfirmContinuePurchase : MonoBehaviour {
	
	public UILabel ContinueDialog;
	public UIButton PurchaseButton;
	public UIButton CancelButton;
	public string IAPIdentifier;
	public string IAPPrice;
	
	/// <summary>
	/// Price and name come from two separate IAP queries on the same cost, and the price is shown
	/// after a literal dollar sign.
	/// </summary>
	public void UpdateDialog()
	{
		IAPPrice = IAP.GetCheapestCurrencyPrice(Game.run.score.GetContinueCost(), IAP.ItemClass.PremiumCurrency);
		IAPIdentifier = IAP.GetCheapestItemName(Game.run.score.GetContinueCost(), IAP.ItemClass.PremiumCurrency);

		string message = string.Format("You do not have enough stars to continue! Would you like to purchase a {0} for ${1}?", IAPIdentifier, IAPPrice);

		ContinueDialog.text = message;
	}
}
