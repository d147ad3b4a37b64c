/*
 * While EnableAnim is on and a label is set, sets the label color each frame from Red, Green and
 * Blue and restarts the looping celebration clip from timeOffset at speed -2 whenever it is not
 * playing; turning EnableAnim off stops the animation.
 */
using UnityEngine;

public class UILetterColorParams : MonoBehaviour {

	public float Red;
	public float Blue;
	public float Green;
	public float Alpha;
	public UILabel Label;
	public bool EnableAnim;
	public Animation Anim;
	public float timeOffset;
	public void SetLabel(UILabel label ){
		Label = label;
	}

	void Start () {
		Anim = gameObject.GetComponent<Animation>();
				// Replaces any label passed to SetLabel before Start.
				Label = gameObject.GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
		if(EnableAnim && Label!=null && !Anim.isPlaying){
			Debug.Log(Label.color);
			Animation anim = gameObject.GetComponent<Animation>();
			Anim["CelebrateLetterAnimation"].time = timeOffset;
			Anim["CelebrateLetterAnimation"].enabled = true;
			Anim["CelebrateLetterAnimation"].speed = -2f;
			Anim.clip = anim["CelebrateLetterAnimation"].clip;
			Anim["CelebrateLetterAnimation"].wrapMode= WrapMode.Loop;
			Anim.Play();
			Label.MarkAsChanged();
		}
		if(EnableAnim && Label!=null ){
			Label.color = new Color(Red,Green,Blue);
		}
		if(!EnableAnim )
			Anim.Stop();
	}
}
