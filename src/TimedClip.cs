using UnityEngine;

/// <summary>
/// A voice line and its optional cooldown timer (null means no cooldown), as AnnouncerAudio keeps them.
/// </summary>
public class TimedClip
{
	public AudioClip clip;
	public InGameTimer timer;

	public TimedClip(AudioClip clip, InGameTimer timer)
	{
		this.clip = clip;
		this.timer = timer;
	}
}
