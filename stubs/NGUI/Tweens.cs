// Stand-in for the NGUI 2.x user-interface library's tweens and animation helper (global namespace): UITweener
// runs a factor from 0 to 1 over its duration in simulated time, TweenAlpha fades a panel or widget with it, and
// ActiveAnimation plays an Animation clip forward or backward.
using UnityEngine;
using AnimationOrTween;

public class UITweener : MonoBehaviour
{
	public float duration = 1f;

	float mFactor;

	// Protected, not private, so that the frame loop finds it on the subclasses.
	protected void Update()
	{
		mFactor += duration > 0f ? Time.deltaTime / duration : 1f;
		if (mFactor >= 1f)
		{
			mFactor = 1f;
			enabled = false;
		}
		OnUpdate(mFactor);
	}

	protected virtual void OnUpdate(float factor) { }

	protected void Restart()
	{
		mFactor = 0f;
		enabled = true;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	// The alpha of the object's panel or, without one, of the first widget on it or under it.
	public float alpha
	{
		get
		{
			UIPanel panel = GetComponent<UIPanel>();
			if (panel != null)
				return panel.alpha;
			UIWidget widget = gameObject.GetComponentInChildren<UIWidget>();
			return widget != null ? widget.alpha : 1f;
		}
		set
		{
			UIPanel panel = GetComponent<UIPanel>();
			UIWidget widget = gameObject.GetComponentInChildren<UIWidget>();
			if (panel != null)
				panel.alpha = value;
			else if (widget != null)
				widget.alpha = value;
		}
	}

	protected override void OnUpdate(float factor)
	{
		alpha = from + (to - from) * factor;
	}

	// Fades the object's alpha from where it is now to the given one over duration seconds (at once for 0).
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = go.GetComponent<TweenAlpha>();
		if (tween == null)
			tween = go.AddComponent<TweenAlpha>();
		tween.from = tween.alpha;
		tween.to = alpha;
		tween.duration = duration;
		tween.Restart();
		if (duration <= 0f)
		{
			tween.alpha = alpha;
			tween.enabled = false;
		}
		return tween;
	}
}

public class ActiveAnimation : MonoBehaviour
{
	Direction mLastDirection = Direction.Reverse;

	// Plays the clip forward (speed 1) or backward (speed -1), from its start or end when it is already there;
	// Toggle plays it the other way from the last time.
	public static ActiveAnimation Play(Animation anim, string clipName, Direction playDirection)
	{
		ActiveAnimation aa = anim.GetComponent<ActiveAnimation>();
		if (aa == null)
			aa = anim.gameObject.AddComponent<ActiveAnimation>();
		aa.enabled = true;
		if (playDirection == Direction.Toggle)
			playDirection = aa.mLastDirection == Direction.Forward ? Direction.Reverse : Direction.Forward;
		aa.mLastDirection = playDirection;

		AnimationState state = anim[clipName];
		if (state != null)
		{
			state.speed = (float)(int)playDirection;
			if (playDirection == Direction.Forward && state.time >= state.length)
				state.time = 0f;
			if (playDirection == Direction.Reverse && state.time <= 0f)
				state.time = state.length;
			anim.Play(clipName);
		}
		return aa;
	}
}
