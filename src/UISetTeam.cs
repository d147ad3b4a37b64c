/*
 * On press, saves the previewed jersey index as the profile's team and then refreshes the
 * customization UI.
 */
using UnityEngine;


public class UISetTeam : MonoBehaviour
{

    private void OnPress(bool isPressed)
    {
        if (isPressed)
        {
			// The team is stored first so that the updates below read the new value.
			Game.profile.SetTeam(Customize.previewJerseyIndex);

			Customize.UpdatePurchaseButton();
			Customize.UpdateTeamIcons();
			Customize.UpdatePlayerPanelButton();
			Customize.UpdateJerseyPopup();
        }
    }
}
