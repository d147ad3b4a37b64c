/*
 * Toggles the attached UIButton's enabled state on each press; once disabled, Update re-enables it
 * after EnableDelay seconds of fixed time have passed.
 */
using UnityEngine;

public class UIPauseButton: MonoBehaviour
{
	private float EnableTime;
	public float EnableDelay = 4.0f;
	public bool isEnabled = true;
	
	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			EnableTime = Time.fixedTime + EnableDelay;
			isEnabled = !isEnabled;
			gameObject.GetComponent<UIButton>().isEnabled = isEnabled;
		}
	}
	
	void Start()
	{
		EnableTime = Time.fixedTime;		
	}
	
	void Update()
	{
		if (! isEnabled)
		{
			if (EnableTime < Time.fixedTime)
			{
				isEnabled = true;
				gameObject.GetComponent<UIButton>().isEnabled = isEnabled;
			}
		}
	}
}
