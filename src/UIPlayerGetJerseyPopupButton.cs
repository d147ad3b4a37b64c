/*
 * On press, swaps the jersey panels. The get-jersey popup and the player render play their slide
 * clips backwards from the end, while the continue-with-practice popup slides forward from the
 * start. PlayerRenderSprite is looked up by path under the game HUD only while it is unset.
 */
using UnityEngine;

public class UIPlayerGetJerseyPopupButton : MonoBehaviour
{
	public GameObject GetJerseyPopup;
	public GameObject ContinueWithPracticeJerseyPopup;
	public GameObject PlayerRenderSprite;

	public string PlayerRenderSpritePath;
	
	private void GetTargets()
	{
		if(!string.IsNullOrEmpty(PlayerRenderSpritePath) && PlayerRenderSprite == null)
		{
			Transform foundTransform = RunUI.GetGameHud().Find(PlayerRenderSpritePath);
			// A path that finds nothing leaves the field null, so the later null check skips that
			// animation.
			PlayerRenderSprite = foundTransform != null ? foundTransform.gameObject : null;
		}
	}		
	
	void OnPress (bool isPressed)
	{
		if (isPressed)
		{
			GetTargets();

			if(GetJerseyPopup != null)
			{
				Animation anim = GetJerseyPopup.GetComponent<Animation>();
				// Starting at the clip's length with speed -1 plays the slide in reverse, back to
				// the clip's first pose.
				anim["Slide Down"].time = anim["Slide Down"].length;
				anim["Slide Down"].enabled = true;
				anim["Slide Down"].speed = -1;
				anim.clip = anim["Slide Down"].clip;
				anim["Slide Down"].wrapMode = WrapMode.Once;
				anim.Play();
			}
			
			if(ContinueWithPracticeJerseyPopup != null)
			{
				Animation anim = ContinueWithPracticeJerseyPopup.GetComponent<Animation>();
				anim["Slide Down"].time = 0;
				anim["Slide Down"].enabled = true;
				anim["Slide Down"].speed = 1;
				anim.clip = anim["Slide Down"].clip;
				anim["Slide Down"].wrapMode = WrapMode.Once;
				anim.Play();
			}
			
			if(PlayerRenderSprite != null)
			{
				Animation anim = PlayerRenderSprite.GetComponent<Animation>();
				anim["Character Slide Right"].time = anim["Character Slide Right"].length;
				anim["Character Slide Right"].enabled = true;
				anim["Character Slide Right"].speed = -1;
				anim.clip = anim["Character Slide Right"].clip;
				anim["Character Slide Right"].wrapMode = WrapMode.Once;
				anim.Play();

				PlayerRenderSprite.GetComponent<ActiveAnimation>().enabled = true;
			}
		}
	}
	
}
