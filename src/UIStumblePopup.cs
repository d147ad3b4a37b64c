/*
 * DoStumble activates the panel and starts the clip from time 0 only when nothing is playing, so
 * repeat calls mid-animation do nothing, and then sets isDown. ResetStumble, shaped as an event
 * handler, samples the clip's first frame, stops it and clears isDown.
 */
using UnityEngine;
using System;

public class UIStumblePopup : MonoBehaviour 
{
	public bool isDown;
	
	public GameObject panel;
	
	public void DoStumble()
	{
		if(!panel.active)
			panel.SetActive(true);
		
		Animation anim = gameObject.GetComponent<Animation>();
		if(!anim.isPlaying)
		{
			anim["StumbleNotification"].time = 0;
			anim["StumbleNotification"].enabled = true;
			anim["StumbleNotification"].speed = 1;
			anim.clip = anim["StumbleNotification"].clip;
			anim.Play();
			isDown = true;
		}
	}
	
	public void ResetStumble(object sender, System.EventArgs e)
	{
		Debug.Log("RESETTING STUMBLE!");
		Animation anim = gameObject.GetComponent<Animation>();
		anim["StumbleNotification"].time = 0;
		anim["StumbleNotification"].enabled = true;
		anim["StumbleNotification"].speed = 1;
		anim.clip = anim["StumbleNotification"].clip;
		anim.Sample();
        anim.Stop();
		isDown = false;
	}
}
