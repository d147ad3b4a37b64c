/*
 * On click, sets isEnabled on every button in Buttons to TargetState.
 */
using UnityEngine;

public class UISetButtonState : MonoBehaviour
{
    public bool TargetState = false;
    public UIButton[] Buttons;

    private void OnClick()
    {
        foreach(UIButton b in Buttons)
        {
            b.isEnabled = TargetState;
        }
    }
}
