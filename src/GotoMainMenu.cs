/*
 * A pressed button calls the running tutorial's finish-and-name step.
 */
using UnityEngine;


public class GotoMainMenu : MonoBehaviour
{
    private void OnPress(bool isPressed)
    {
        if (isPressed == true)
        {
            Game.tutorial.FinishTutorial();
        }
    }
}
