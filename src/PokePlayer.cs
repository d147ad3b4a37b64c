/*
 * On press, tells the current run to update its intro idle state.
 */
using UnityEngine;

public class PokePlayer : MonoBehaviour
{
	public void OnPress(bool isPressed)
	{
        if (isPressed) Game.run.UpdateIntroIdle(true);
	}
}
