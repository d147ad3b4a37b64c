/*
 * When pressed, composites the profile team's jersey if that jersey is owned, and jersey 0
 * otherwise.
 */
using UnityEngine;

public class UICompositeJersey : MonoBehaviour {

	public void OnPress(bool isPressed)
	{
		if(isPressed)
		{
			if(Game.profile.JerseyIsOwned(Game.profile.GetTeam()))
			{
				Customize.CompositeJersey(Game.profile.GetTeam());;
			}
			else
			{
				Customize.CompositeJersey(0);
			}
		}
	}
}
