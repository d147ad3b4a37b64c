/*
 * When pressed, posts a "continue" interstitial message through PGSDK.
 */
using UnityEngine;

public class ShowAdvert : MonoBehaviour
{
	void OnPress(bool isPressed)
	{ 
		if (isPressed && PGSDK.Instance != null)
		{
			PGSDK.Instance.PostInterstitialMessage("continue", 1);
		}
	}
}
