/*
 * Asks the IAP layer to restore earlier purchases when the button is pressed.
 */
using UnityEngine;

public class UIRestoreIAP : MonoBehaviour
{
	public void OnPress(bool isPressed)
	{
		if(isPressed)
		{
			IAP.RestoreTransactions();
		}
	}
}
