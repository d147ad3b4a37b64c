/*
 * Starts an in-app purchase for the product id handed to SetButton when pressed. Until SetButton
 * supplies a non-empty id, a press only logs.
 */
using UnityEngine;

public class UIPurchaseCoinsItem : MonoBehaviour
{
	private string ProductID = string.Empty;
	
	public void SetButton(string productID)
	{
		ProductID = productID;
	}
	
	public void OnPress (bool isPressed)
	{
		// Initiate the purchase
		if(isPressed)
		{
			if(ProductID.CompareTo(string.Empty) != 0)
			{
				Debug.Log("Initiating purchase for coins product: " + ProductID);
				IAP.InitiatePurchase(ProductID);
			}
			else
			{
				Debug.Log("Cannot initiate purchase (blank product ID)");
			}
		}
	}
}
