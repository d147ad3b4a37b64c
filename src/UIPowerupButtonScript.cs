/*
 * Holds a powerup panel id set in the inspector; its click handler does nothing.
 */
using UnityEngine;

public class UIPowerupButtonScript : MonoBehaviour 
{
	public int PowerupPanelId;
	private void OnClick()
	{
	}
}
