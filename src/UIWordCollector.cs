using UnityEngine;

/// <summary>
/// The in-run word popup (the "WordCollection" object, tag "WordPopup"). Lays out and colours the word like the pause
/// menu's UIPauseWordCollection; ShowWord fades it in when a letter is collected and it fades out again after a
/// while; ResetWordPopup hides it at once.
/// </summary>
public class UIWordCollector : UIPauseWordCollection
{
	private const float sFadeTime = 0.4f;
	private const float sShowTime = 2f;

	private float mHideTime = -1f;

	public void ShowWord()
	{
		TweenAlpha.Begin(gameObject, sFadeTime, 1f);
		mHideTime = Time.time + sShowTime;
	}

	public void ResetWordPopup()
	{
		mHideTime = -1f;
		TweenAlpha.Begin(gameObject, 0f, 0f);
	}

	void Update()
	{
		if (mHideTime >= 0f && Time.time >= mHideTime)
		{
			mHideTime = -1f;
			TweenAlpha.Begin(gameObject, sFadeTime, 0f);
		}
	}
}
