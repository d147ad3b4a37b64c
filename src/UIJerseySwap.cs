/*
 * When pressed, starts an in-app purchase for the previewed jersey if the profile does not own it,
 * or skips it when no product ID is known. An owned jersey is equipped instead, the purchase
 * button is refreshed, and an analytics event is sent if the tracker object is in the scene.
 */
using UnityEngine;

public class UIJerseySwap : MonoBehaviour {
	
	
	public void OnPress(bool isPressed)
	{
		if(isPressed)
		{
			if(!Game.profile.JerseyIsOwned(Customize.previewJerseyIndex))
			{
				string productID = Customize.GetPreviewJerseyProductID();
				if(productID!=null)
				{					
					Debug.Log("Initiating purchase for jersey product: "+productID);
					IAP.InitiatePurchase(productID);
				}
			}
			else
			{
				Customize.SwapJersey(Customize.previewJerseyIndex);
				Customize.UpdatePurchaseButton();

				GameObject gaTracker = GameObject.Find("GA_SystemTracker");
                                if (gaTracker)
                                {
                                        gaTracker.GetComponent<GA_GameObjectManager>().AnalyticEventCustomizeTeam(Customize.previewJerseyIndex);
                                }				
			}
		}
	}
}
