/*
 * Passes a press to the current tutorial's retry handler; it does nothing when Game.tutorial is
 * null.
 */
using UnityEngine;

public class UIRetryButton : MonoBehaviour
{
	public void OnPress(bool isPressed)
	{
		if(isPressed)
		{
			if(Game.tutorial != null)
			{
				Game.tutorial.OnRetryPressed();
			}
		}
	}
}
