using UnityEngine;
using Xunit;

// Jobs 12 and 13 in the HUD's "Panel Shop" (example/MenusShop.cs), pressed the way NGUI presses, with the server
// stand-in up so that the game is online and its purchases reach the billing stand-in.
[Collection("Game")]
public class ShopTests : ServerTest
{
	readonly Transform mShop = RunUI.GetGameHud().Find("Panel Shop");

	public ShopTests(GameFixture game) : base(game)
	{
		mGame.Online();
	}

	static void Tap(Transform parent, string path)
	{
		GameObject go = parent.Find(path).gameObject;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}

	static string Text(Transform parent, string path)
	{
		return parent.Find(path).GetComponent<UILabel>().text;
	}

	// Job 12: football throw level 0 -> 1 for 2,000 coins (the next level then costs 12,000), a head start for 2,500;
	// with 500 coins left the 12,000 upgrade asks for the cheapest coin pack that covers it instead.
	[Fact]
	public void CoinsBuyAnUpgradeAndAConsumableTooFewOfferACoinPack()
	{
		Transform list = mShop.Find("ShopContent/UpgradeDraggablePanel/UIGridChild_ShoppingList");
		Game.profile.SetPowerupLevel("football", 0);
		Game.profile.SetConsumablePowerupCount(ePowerupType.headStart, 0);
		Game.profile.SetCoins(5000);
		Tap(RunUI.GetGameHud(), "_Panel Main/LowerButtonContainer/ButtonShop");
		Assert.Equal("2,000", Text(list, "02_shopItem/ButtonBuy/Label"));

		Tap(list, "02_shopItem/ButtonBuy");
		Assert.Equal(1, Game.profile.GetPowerupLevel(ePowerupType.football));
		Assert.Equal(3000, Game.profile.GetCoins());
		Assert.Equal("12,000", Text(list, "02_shopItem/ButtonBuy/Label"));
		Tap(list, "08_shopItem/ButtonBuy");
		Assert.Equal(1, Game.profile.GetConsumablePowerupCount(ePowerupType.headStart));
		Assert.Equal("1", Text(list, "08_shopItem/ButtonBuy/CountLabel"));
		Assert.Equal("^^$ 500", Text(mShop, "WalletLabel"));

		int from = mGame.Log.Length;
		Tap(list, "02_shopItem/ButtonBuy");
		Assert.Contains("[Unibill] purchase of run.soft_tier1 not paid: cancelled", mGame.Log.Substring(from));
		Assert.Equal(1, Game.profile.GetPowerupLevel(ePowerupType.football));
		Assert.Equal(500, Game.profile.GetCoins());
		Tap(mShop, "ButtonBack");
	}

	// Job 13: a coin pack from the coin shop shows the game's purchase message; the billing answers unpaid, the
	// message goes and nothing is granted. Restore shows its message and reports back.
	[Fact]
	public void BillingRefusesAndNothingIsGrantedRestoreReports()
	{
		Game.profile.SetCoins(100);
		Tap(RunUI.GetGameHud(), "_Panel Main/LowerButtonContainer/ButtonShop");
		Tap(mShop, "ButtonGetCoins");
		mGame.Step(1);
		int from = mGame.Log.Length;
		Tap(mShop, "CoinShop/UIGridChild_CoinShoppingList/1_CoinShopItem/ButtonBuy");
		string log = mGame.Log.Substring(from);
		Assert.Contains("Message dialog: Completing transaction...", log);
		Assert.Contains("IAP: Purchase cancelled: run.soft_tier5", log);
		Assert.False(UIMessageDialog.IsShowing(MessageDialogType.IAPPurchaseInitiated));
		Assert.Equal(100, Game.profile.GetCoins());
		Assert.Equal(0, Unibiller.GetPurchaseCount("run.soft_tier5"));

		Tap(mShop, "ButtonRestore");
		log = mGame.Log.Substring(from);
		Assert.Contains("Message dialog: Restoring purchases...", log);
		Assert.Contains("IAP: Transactions restored: True", log);
		Assert.False(UIMessageDialog.IsShowing(MessageDialogType.IAPRestoreInProgress));
		Tap(mShop, "CoinShop/ButtonClose");
		Tap(mShop, "ButtonBack");
	}

	// Only the test's own call completes a purchase: the coin pack's 12,000 coins are granted, the wallet shows them
	// and the receipt goes to the server.
	[Fact]
	public void CompletedCoinPackGrantsItsCoinsAndSendsTheReceipt()
	{
		Game.profile.SetCoins(100);
		Unibiller.CompletePurchaseForTest("run.soft_tier1");
		Assert.Equal(12100, Game.profile.GetCoins());
		Assert.Equal("^^$ 12,100", Text(mShop, "WalletLabel"));
		Assert.True(mGame.StepUntil(delegate { return mServer.Receipts.Exists(r => r["productId"] == "run.soft_tier1"); }, 600));
	}
}
