using UnityEngine;

/// <summary>
/// Fades this object's panel in when it starts and out after DoFadeOut, like UISplashScreenFadeScript.
/// FadeSpeed is in alpha steps of 1/255 per second, so 255 takes one second.
/// </summary>
public class UIFadeIn : MonoBehaviour
{
	public float FadeSpeed = 255f;

	private UIPanel mPanel;
	private float mTarget = 1f;

	void Start()
	{
		mPanel = GetComponent<UIPanel>();
		if (mPanel != null)
		{
			mPanel.alpha = 0f;
		}
	}

	public void DoFadeOut()
	{
		mTarget = 0f;
	}

	void Update()
	{
		if (mPanel == null || mPanel.alpha == mTarget)
		{
			return;
		}
		float step = FadeSpeed / 255f * Time.deltaTime;
		float alpha = mPanel.alpha + (mTarget > mPanel.alpha ? step : -step);
		// The target is 0 or 1, so clamping to that range stops the fade exactly on it.
		if (alpha > 1f)
		{
			alpha = 1f;
		}
		if (alpha < 0f)
		{
			alpha = 0f;
		}
		mPanel.alpha = alpha;
	}
}
