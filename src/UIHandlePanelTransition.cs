/*
 * When pressed, asks the run UI to move from ThisPanel to TargetPanel.
 */
using UnityEngine;

public class UIHandlePanelTransition : MonoBehaviour {

	public Panels ThisPanel;
	public Panels TargetPanel;
	
	void OnPress (bool isPressed) {
	
		if(isPressed)
		{
			Game.ui.HandlePanelTransition(ThisPanel, TargetPanel);
		}
		
	}
	
}
