/*
 * Waits each frame until a profile exists, then sets the attached sprite to that team's icon once
 * and removes only this component, leaving the sprite in place.
 */
using UnityEngine;

public class UIGetTeamLogo : MonoBehaviour {
	public bool Started = false;

	// Update is called once per frame
	void Update () {
		if (Started == false && Game.profile != null) {
			UISprite sprite = (UISprite)gameObject.GetComponent(typeof(UISprite));
			int currentTeam = Game.profile.GetTeam();
			sprite.spriteName = Customize.GetTeamIcon(currentTeam);
			Started=true;
		}
		
		if(Started == true)
			Destroy(this);

	}
}
