/*
 * On press, previews the jersey of the profile's saved team and applies the saved skin colour.
 */
using UnityEngine;

public class UISetJerseyPreviewFromPrefs : MonoBehaviour {
    public void OnPress( bool isPressed )
    {
        if( isPressed ) {
            SetPlayerJersey();
        }
    }

    private void SetPlayerJersey(){
        Customize.PreviewCustomization(Game.profile.GetTeam());

        Customize.SetSkinColor(PlayerProfile.GetSkinColor());
    }

}
