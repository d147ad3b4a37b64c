using UnityEngine;

/// <summary>
/// Sets the team logo sprite once a profile exists, then removes this component.
/// </summary>
public class UIGetTeamLogo : MonoBehaviour {
	public bool Started = false;

	// Update is called once per frame
	void Update () {
		if (Started == false && Game.profile != null) {
			UISprite ss = (UISprite)gameObject.GetComponent(typeof(UISprite));
			int currentTeam = Game.profile.GetTeam();
			string s = Customize.GetTeamIcon(currentTeam);
			ss.spriteName=s;
			Started=true;
		}
		
		// After this, the component is destroyed and never runs again.
		if(Started == true)
			Destroy(this);

	}
}
