/*
 * Shows the player's coins or stars on the attached label. Start draws it once, and Update
 * subscribes to the wallet update event as soon as Game.ui exists.
 */
using UnityEngine;

public class UIGetCurrency : MonoBehaviour {

	public enum CurrencyType
	{
		coins,
		stars,
	};

	private bool ready = false;
	public int nCurrency = 0;
	private UILabel wLabel;
	
	public CurrencyType currencyType = CurrencyType.coins;

	// Use this for initialization
	void Start () {
		UpdateWalletLabel();
	}
	
	// Update is called once per frame
	void Update () {
		// The ready flag keeps the handler from being added more than once.
		if (!ready && Game.ui != null){
			Game.ui.UpdateWalletLabelEvent += new RunUI.UpdateWalletLabelHandler(UpdateWalletLabel);
			ready = true;
		}
	}

	public void UpdateWalletLabel(){

		wLabel = GetComponent<UILabel>();
		
		switch (currencyType)
		{
		
		case CurrencyType.coins:
			
			// During a run and outside the menu, coins come from the run's score. Otherwise coins,
			// and stars always, come from the profile.
			if(Game.run != null && Game.run.score != null && Game.state != GameState.menu)
			{
				nCurrency = Game.run.score.coins;
			}
			else
			{
				nCurrency = Game.profile.GetCoins();
			}
			
			
			// 12345 is shown after the prefix as 12,345.
			wLabel.text = "^^$ " + nCurrency.ToString("#,##0");
		
		
			break;
			
		
			
		case CurrencyType.stars:
			
			nCurrency = Game.profile.GetStars();
			
			wLabel.text = "^^* " + nCurrency.ToString("#,##0");
			break;
		}
		
		wLabel.MarkAsChanged();
	}
}
