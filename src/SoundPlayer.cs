/*
 * Plays named audio clips through this object's AudioSource. Start copies the inspector clips into
 * a dictionary keyed by field name. The string-based methods look clips up there, so they work
 * only after Start and with a listed name; the indexer throws on an unknown one. Looping and
 * delayed playback replace the source's clip, while Play layers a one-shot over whatever is
 * playing.
 */
using UnityEngine;
using System.Collections.Generic;
 
public class SoundPlayer : MonoBehaviour {
 
    public AudioClip laneChange;
    public AudioClip catchBall;
    public AudioClip kick;
    public AudioClip jump0;
    public AudioClip jump1;
    public AudioClip jump2;
    public AudioClip stumble;
    public AudioClip pause;
    public AudioClip hitBarrier0;
    public AudioClip hitBarrier1;
    public AudioClip hitBarrier2;
    public AudioClip hitPlayer0;
    public AudioClip hitPlayer1;
    public AudioClip hitPlayer2;
    public AudioClip pickup;
    public AudioClip slide1;
    public AudioClip slide2;
    public AudioClip cheer1;
    public AudioClip cheer2;
    public AudioClip cheer3;
    public AudioClip menuMusic;
    public AudioClip runMusic;
    public AudioClip ambientStadium;
    public AudioClip footstepGrass1;
    public AudioClip footstepGrass2;
    public AudioClip footstepGrass3;
    public AudioClip footstepGrass4;
    public AudioClip fireStart;
    public AudioClip fireLoop;
    public AudioClip fireEnd;
    public AudioClip superThrow;
    public AudioClip superJump;
    public AudioClip fireworks;
    public AudioClip coolerSplashIce;
    public AudioClip magnetLoop;
    public AudioClip endPowerup;

    /// <summary>
    /// Filled once in Start; a second Start would throw on the duplicate keys.
    /// </summary>
    Dictionary<string, AudioClip> clips;
 
    public void Start ()
    {
        clips = new Dictionary<string, AudioClip> ();
        clips.Add ("laneChange", laneChange);
        clips.Add ("catchBall", catchBall);
        clips.Add ("kick", kick);
        clips.Add ("jump0", jump0);
        clips.Add ("jump1", jump1);
        clips.Add ("jump2", jump2);
        clips.Add ("stumble", stumble);
        clips.Add ("pause", pause);
        clips.Add ("hitBarrier0", hitBarrier0);
        clips.Add ("hitBarrier1", hitBarrier1);
        clips.Add ("hitBarrier2", hitBarrier2);
        clips.Add ("hitPlayer0", hitPlayer0);
        clips.Add ("hitPlayer1", hitPlayer1);
        clips.Add ("hitPlayer2", hitPlayer2);
        clips.Add ("pickup", pickup);
        clips.Add ("slide1", slide1);
        clips.Add ("slide2", slide2);
        clips.Add ("cheer1", cheer1);
        clips.Add ("cheer2", cheer2);
        clips.Add ("cheer3", cheer3);
        clips.Add ("menuMusic", menuMusic);
        clips.Add ("runMusic", runMusic);
        clips.Add ("ambientStadium", ambientStadium);
        clips.Add ("footstepGrass1", footstepGrass1);
        clips.Add ("footstepGrass2", footstepGrass2);
        clips.Add ("footstepGrass3", footstepGrass3);
        clips.Add ("footstepGrass4", footstepGrass4);
        clips.Add ("fireStart", fireStart);
        clips.Add ("fireLoop", fireLoop);
        clips.Add ("fireEnd", fireEnd);
        clips.Add ("superThrow", superThrow);
        clips.Add ("superJump", superJump);
        clips.Add ("fireworks", fireworks);
        clips.Add ("coolerSplashIce", coolerSplashIce);
        clips.Add ("magnetLoop", magnetLoop);
        clips.Add ("endPowerup", endPowerup);
    }
    
    public void PlayLooping (string soundName)
    {
        // Takes over the source's single clip, so any looping or delayed sound already set on it
        // is replaced.
        audio.loop = true;
        audio.clip = clips[soundName];
        audio.Play ();
    }
    
    public void StopLooping ()
    {
        // Clears looping as well as stopping, so a later PlayDelayed or clip change does not loop
        // by accident.
        audio.loop = false;
        audio.Stop ();
    }
    
    public void PlayDelayed (string soundName, float delay)
    {
        // Leaves the loop flag as the last call set it, so this repeats after a PlayLooping or
        // PlayRunMusic.
        audio.clip = clips[soundName];
        audio.PlayDelayed (delay);
    }
    
    public void Play (string soundName)
    {
        // Priority 0 is Unity's highest, so this source is the last to be culled when voices run
        // short. PlayOneShot leaves the current clip playing.
        audio.priority = 0;
        audio.PlayOneShot (clips[soundName]);
    }
    
    public void PlayAmbientStadium ()
    {
        audio.clip = ambientStadium;
        audio.loop = true;
        audio.Play ();
    }

    /// <summary>
    /// Loops the run music on this source after the given delay in seconds.
    /// </summary>
    public void PlayRunMusic (float delay)
    {
        audio.clip = runMusic;
        audio.loop = true;
        audio.PlayDelayed (delay);
    }
    
    public void PlayMenuMusic(float delay)
    {
        // Does nothing while this source is already playing, so repeated calls do not restart the
        // menu music.
        if (audio.isPlaying == false)
        {
            audio.clip = menuMusic;
            audio.loop = false;
            audio.PlayDelayed (delay);
            
            // Also stops the shared game music source and schedules its run music 32 seconds
            // later.
            Game.gameMusic.audio.Stop();
            Game.gameMusic.PlayRunMusic(32f);
        }
    }
}
