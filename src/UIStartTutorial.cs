/*
 * On click, plays the "HUD Main" object's slide-in animation from the start, or logs if it is
 * absent.
 */
using UnityEngine;

public class UIStartTutorial : MonoBehaviour 
{
	
	void OnClick()
	{
		GameObject hud = GameObject.Find("HUD Main");
		if (hud == null)
		{
			Debug.Log("no hud in scene");
			return;
		}
		hud.animation.enabled = true;
		hud.animation["UIHUD_slideIn"].time = 0;
		hud.animation["UIHUD_slideIn"].speed = 1;
		hud.animation.Play();
	}
}
