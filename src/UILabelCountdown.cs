/*
 * Counts a label down from CountdownTime to 0.00 in frame time. It starts after BeginCountdown is
 * called or StartCountdown is set from outside.
 */
using UnityEngine;
using System.Globalization;

public class UILabelCountdown : MonoBehaviour {

	public float CountdownTime = 10;
	private float count;
	public bool StartCountdown = false;
	private bool DoneCountingDown = true;
	private UILabel label;


	public void BeginCountdown()
	{
		StartCountdown = true;
		// Also setting DoneCountingDown lets Update restart a countdown that is already running.
		DoneCountingDown = true;
		count = CountdownTime;
	}

	// Update is called once per frame
	void Update () {
		if(label == null)
		{
			label = (UILabel)gameObject.GetComponent(typeof(UILabel));
			return;
		}
		
		
		if(DoneCountingDown && StartCountdown)
		{
			StartCountdown = false;
			DoneCountingDown = false;
			count = CountdownTime;
		}

		if(!DoneCountingDown && !StartCountdown)
		{	
			
			// The fixed culture keeps the decimal point a dot, so 7.456 seconds shows as 7.46 on
			// any device.
			CultureInfo ci = new CultureInfo("en-us");
			
			count -= Time.deltaTime;
			string countText = count.ToString("F2", ci);

			if(label != null)
			{
				label.text = countText;
			}
				
			// The last frame can overshoot below zero, so the text is pinned to 0.00.
			if(count <= 0)
			{
				label.text = "0.00";
				count = 0;
				DoneCountingDown = true;
			}
		}
		
	}
}
