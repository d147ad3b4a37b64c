/*
 * Shows or hides the free-continue marker. Start and every gameIntro frame arm a check, and the
 * first conclusion frame after that makes the sprite opaque white if the profile's next continue
 * is free, or fully transparent otherwise.
 */
using UnityEngine;

public class UIFreeContinue : MonoBehaviour {
	public UISprite ContinueSprite;
	public bool checkForFreebie;

	// Use this for initialization
	void Start () {
		checkForFreebie = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(Game.run == null)
			return;
		
		if(Game.state == GameState.gameIntro)
		{
			checkForFreebie = true;
		}
		
		if(Game.state == GameState.conclusion && checkForFreebie)
		{
			if(Game.profile.mBribeRixFreeContinueUseNext == true)
			{
				ContinueSprite.color = new Color(1,1,1,1);
			}
			else
			{
				ContinueSprite.color = new Color(0,0,0,0);
			}
			checkForFreebie = false;
		}
	}
}
