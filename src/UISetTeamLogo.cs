/*
 * Sets the logo sprite to "Team_" plus the icon entry of the profile's team, looked up in the
 * jersey table under the team number as a string, in Start and again on each press.
 */
using UnityEngine;

public class UISetTeamLogo : MonoBehaviour
{
    public UISprite TeamLogoSprite;

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            if (TeamLogoSprite == null)
            {
                return;
            }
   			// The jerseys are loaded before each lookup so that the table is filled before it is
   			// indexed.
   			Customize.LoadJerseys();      
            TeamLogoSprite.spriteName = "Team_" + Customize.jerseys[Game.profile.GetTeam().ToString()]["icon"];
        }
    }

    // Use this for initialization
    void Start()
    {
        // Start does nothing until both the sprite and the profile exist.
        if (TeamLogoSprite == null || Game.profile == null) {
            return;
        }
			Customize.LoadJerseys();
			if (Customize.jerseys[Game.profile.GetTeam().ToString()]["icon"] != null) {
				TeamLogoSprite.spriteName = "Team_" + Customize.jerseys[Game.profile.GetTeam().ToString()]["icon"];
			}

    }
}
