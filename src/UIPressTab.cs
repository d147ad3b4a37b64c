/*
 * On press, sets the target UICheckbox to checkedState. If no target was assigned, it first finds
 * one by targetName under the game HUD.
 */
using UnityEngine;

public class UIPressTab : MonoBehaviour 
{
	public GameObject target;
	public string targetName;
	
	public bool checkedState;
	
	private void GetTargets()
	{
		if(!string.IsNullOrEmpty(targetName) && target == null)
		{
			target = RunUI.GetGameHud().Find(targetName).gameObject;
		}
	}		
	
	void OnPress (bool isPressed)
	{
		if (isPressed)
		{
			if(target == null)
			{
				GetTargets();
			}
			
			if(target != null)
			{
				target.GetComponent<UICheckbox>().isChecked = checkedState;
			}
		}
	}
}
