/*
 * Spends a fixed 1000 coins on a team contribution when pressed. Without enough coins it offers a
 * currency purchase; when offline it shows a connection dialog unless one is already showing. Once
 * the profile accepts the purchase, a TeamContributionRPC is created and pumped by Update each
 * frame until its callback clears it. An analytics event is also sent if the tracker object
 * exists.
 */
using UnityEngine;
using System.Collections;

public class UIPurchaseTeamContribution : MonoBehaviour
{
	public UILabel ButtonLabel;
    private TeamContributionRPC mTeamContributionRPC;
	
	// Use this for initialization
	void Start () 
	{	
		if( ButtonLabel != null )
		{
			int Cost = 1000;
			this.ButtonLabel.text = Cost.ToString("#,##0");
		}
	}
	
	public void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			int coins = Game.profile.GetCoins();
			
			if(coins < 1000)
			{
				IAP.InitiateCheapestCurrencyPurchase(1000, IAP.ItemClass.SoftCurrency);
				return;
			}
            bool connected = Reachability.IsConnected();
            // The IsShowing check keeps repeated presses from stacking dialogs.
            if( !connected && !UIMessageDialog.IsShowing( MessageDialogType.IGMPurchase ) )
            {
            	UIMessageDialog.Show( MessageDialogType.IGMPurchase,
                                 "Team contribution requires an internet connection. Please check your Settings.",
                                 true );
                return;
			}
            
            if( Game.profile.PurchaseTeamContribution( 1000 ) )
            {
                mTeamContributionRPC = new TeamContributionRPC(1000, this.TeamContributionCallback);
				mTeamContributionRPC.Init();
				
				// send 'Analytic Event Team Contribution Purchase' if object in scene
				GameObject gaTracker = GameObject.Find("GA_SystemTracker");
				if( gaTracker )
				{
					GA_GameObjectManager manager = gaTracker.GetComponent<GA_GameObjectManager>();
					manager.AnalyticEventTeamContributionPurchase();
				}
            }
		}
	}
	
	public void TeamContributionCallback(Hashtable content)
	{
        // Wallet labels refresh only for a non-empty reply. Either way the RPC reference is
        // dropped, which stops Update from pumping it.
        if (content.Count > 0)
        {
			IAP.UpdateWalletLabels();
        }
		mTeamContributionRPC = null;
    }
	
	public void Update()
	{
		if(mTeamContributionRPC != null)
		{
			mTeamContributionRPC.Update();
		}
	}
}
