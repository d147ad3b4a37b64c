using UnityEngine;

/// <summary>
/// A button of the message dialog (UIMessageDialog): a press closes the dialog and runs the yes (or OK) action, or
/// the no action.
/// </summary>
public class UIMessageDialogButton : MonoBehaviour
{
	public bool isYes = true;

	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			UIMessageDialog.Press(isYes);
		}
	}
}
