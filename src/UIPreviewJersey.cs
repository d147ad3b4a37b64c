/*
 * On press, previews the jersey at index and refreshes the purchase button and preview icon to
 * match it.
 */
using UnityEngine;

public class UIPreviewJersey : MonoBehaviour 
{
	public int index;
	
	public void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			Customize.PreviewJersey(index);			
			Customize.UpdatePurchaseButton();
			Customize.UpdatePreviewIcon(index);
		}
	}
}
