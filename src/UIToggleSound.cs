/*
 * Links a checkbox to the global sound. Start restores the saved volume, or saves 1 on first run,
 * and mutes the game's audio sources when the box is unchecked. On a press, OnPress sets the
 * volume to 0 when the box is checked or 1 when not, saves it, mutes to match and resets
 * Game.run's button-masher timer to 1; presses while that timer reports active change nothing. On
 * both press and release, it then sets the box from the volume.
 */
using UnityEngine;


public class UIToggleSound : MonoBehaviour 
{
	public UICheckbox checkbox;
	
	
	public bool Started;
	
	public float volume;
	
	public void OnClick()
	{
	}

    public void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            if (!Game.run.mButtonMasherTimer.IsActive())
            {
                volume = (checkbox.isChecked) ? 0 : 1;
                AudioListener.volume = volume;
                Game.profile.SetVolume(volume);
                UpdateAudioSources(checkbox.isChecked);

                Game.run.mButtonMasherTimer.Reset(1.0f);
            }
        }
        checkbox.isChecked = (volume < 0.5f);
    }

	// Use this for initialization
	void Start () 
	{
        if (Game.profile == null)
        {
            return;
        }

		if(!Started)
		{
			if(Game.profile.IsVolumeSet())
			{
				
				volume = Game.profile.GetVolume();
				AudioListener.volume = volume;
				
				if(volume > 0)
				{
					checkbox.isChecked = true;
				}
				else
				{
					checkbox.isChecked = false;
				}
			}
			else
			{
				volume = 1;
				AudioListener.volume = volume;
				checkbox.isChecked = true;
				Game.profile.SetVolume(volume);
				Game.profile.VolumeSet();
			}
				
			// A checked box means sound on, so the sources are muted when it is unchecked.
			UpdateAudioSources(!checkbox.isChecked);
			Started = true;
		}
	}
	
	private void UpdateAudioSources(bool mute)
	{
		// Only ambientSound is null-checked, so the other seven sources must be assigned whenever
		// it is.
		if (Game.ambientSound != null)
		{
			Game.ambientSound.audio.mute = mute;
			Game.announcer.audio.mute = mute;
			Game.soundLooping.audio.mute = mute;
			Game.gameMusic.audio.mute = mute;
			Game.menuMusic.audio.mute = mute;
			Game.soundSoft.audio.mute = mute;
			Game.soundMedium.audio.mute = mute;
			Game.soundLoud.audio.mute = mute;
			
			Game.allSoundsMuted = mute;
		}
	}
}//class
