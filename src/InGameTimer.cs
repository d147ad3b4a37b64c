using UnityEngine;

/// <summary>
/// Counts down only while active and only when Update is called.
/// </summary>
public class InGameTimer
{
	// Data//
	private float mDuration;
	private float mTimeRemaining;
	private bool mIsActive;

	// The delegate function declaration for the callback function that will
	// be called at the end of the timer
	public delegate void DelFunction();
	private DelFunction mCallback;
	
	public InGameTimer(float duration, DelFunction callback) {
		mDuration = duration;
		mCallback = callback;
		mTimeRemaining=duration;
	}

	public InGameTimer() : this(0f, null) {
	}

	public InGameTimer(float duration) : this(duration, null) {
	}

	public void Update()
	{
		if(mIsActive) {
			// If Timer is active then we decrement the duration remaining
			if(mTimeRemaining>0) {
				// The callback fires on the first Update after the time reaches zero or less. A
				// duration of 0 fires on the first Update.
				mTimeRemaining-=Time.deltaTime;
			}
			// Otherwise we flip the state and call the callback
			else {
				// Deactivating before the callback lets the callback call Reset without being
				// undone.
				mIsActive=false;
				// We call back into the script that has set the callback delegate here
				if(mCallback != null) 
					mCallback();
			}
		}
	}

	public void Reset() {
		mTimeRemaining=mDuration;
		mIsActive=true;
	}
	
	public void Reset(float _newDuration) {
		mDuration = _newDuration;
        mTimeRemaining=mDuration;
        mIsActive=true;
    }

	public void Stop() {
		mTimeRemaining=0;
		mIsActive=false;
	}

	/// <summary>
	/// After Stop the time left is 0, so Resume fires on the next Update.
	/// </summary>
	public void Resume() {
		mIsActive=true;
	}

	public void Pause() {
		mIsActive=false;
	}

	public bool IsActive()
	{
		return mIsActive;
	}

	public float TimeRemaining()
	{
		return mTimeRemaining;
	}

	public float GetDuration()
	{
		return mDuration;
	}
}
