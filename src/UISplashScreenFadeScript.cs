using UnityEngine;

public class UISplashScreenFadeScript : MonoBehaviour 
{
	public UIPanel PanelToFadeIn;
	public UIPanel PanelToFadeOut;
	
	private float mTimer;
	private float sWaitTime = 1.6f;//to allow for a bit of animation time before the loading screen
	private float sFadeTime = 0.5f;

	// Use this for initialization
	void Start () 
    {
		// The timer counts down through the wait first, then the fade, so fading starts 1.6 s in
		// and lasts 0.5 s.
		mTimer = sFadeTime + sWaitTime;
		
		if (PanelToFadeIn != null)
		{
			PanelToFadeIn.alpha = 0f;
		}
		else
		{
			Debug.Log("UISplashScreenFadeScript Cannot find PanelToFadeIn!");
		}
		
		if (PanelToFadeOut != null)
		{
			PanelToFadeOut.alpha = 1f;
		}
		else
		{
			Debug.Log("UISplashScreenFadeScript Cannot find PanelToFadeOut!");
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(mTimer >= 0)
		{
			if(mTimer <= sFadeTime)
			{
				// Goes from 1 to 0 during the fade; for example 0.25 s left gives 0.5, so both
				// panels sit at half alpha.
				float multiplier = (mTimer/sFadeTime);
				if (PanelToFadeIn != null)
				{
					PanelToFadeIn.alpha = 1 - multiplier;
				}
				if (PanelToFadeOut != null)
				{
					PanelToFadeOut.alpha = multiplier;
				}
			}
			mTimer -= Time.deltaTime;
		}
		else
		{
			// Once finished, alpha is set to its end values every frame, so a frame that skipped
			// past 0 still ends fully faded.
			mTimer = -1;
			if (PanelToFadeIn != null)
			{
				PanelToFadeIn.alpha = 1;
			}
			if (PanelToFadeOut != null)
			{
				PanelToFadeOut.alpha = 0;
			}
		}
	}
}//class
