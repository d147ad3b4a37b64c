/*
 * When pressed, applies this button's skin colour to the customisation preview, redraws the
 * previewed jersey with it, and stores it in the player profile.
 */
using UnityEngine;

public class UIColorInput : MonoBehaviour {

	public SkinColor skinColorIndex;
	
	public void OnPress(bool isPressed)
	{
		if(isPressed)
		{
			Customize.SetSkinColor((int)skinColorIndex);
			Customize.PreviewCustomization(Customize.previewJerseyIndex);
			
			PlayerProfile.SetSkinColor((int)skinColorIndex);
		}
	}
}
