/*
 * Plays the popup's slide-down animation from its start, then saves game data once, on the first
 * frame after the animation stops.
 */
using UnityEngine;

public class UIContinuePopup : MonoBehaviour {
	private bool shouldSaveAfterAnimating;
	private string animName = "Delayed Slide Down";
	public void Show(){
		Animation animation = gameObject.GetComponent<Animation>();
		shouldSaveAfterAnimating = true;
		
		animation.Rewind(animName);
		animation.enabled = true;
		animation[animName].time = 0.0f;
		animation[animName].speed = 1.0f;
		animation.Play(animName);
	}
	
		
	void Update(){
		Animation animation = gameObject.GetComponent<Animation>();		
		// The flag makes the save happen once per Show call rather than on every idle frame.
		if(shouldSaveAfterAnimating && !animation.isPlaying){
			shouldSaveAfterAnimating = false;
			SaveData.Save();
		}
	}
}
