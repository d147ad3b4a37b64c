using UnityEngine;

/// <summary>
/// Slides the get-jersey popup and the character render out of view and slides the practice-jersey
/// popup in.
/// </summary>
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
				// Starting at the clip's end with speed -1 plays Slide Down in reverse.
				Animation a = GetJerseyPopup.GetComponent<Animation>();
				a["Slide Down"].time = a["Slide Down"].length;
				a["Slide Down"].enabled = true;
				a["Slide Down"].speed = -1;
				a.clip = a["Slide Down"].clip;
				a["Slide Down"].wrapMode = WrapMode.Once;
				a.Play();
			}
			
			if(ContinueWithPracticeJerseyPopup != null)
			{
				// This popup plays the same clip forward.
				Animation a = ContinueWithPracticeJerseyPopup.GetComponent<Animation>();
				a["Slide Down"].time = 0;
				a["Slide Down"].enabled = true;
				a["Slide Down"].speed = 1;
				a.clip = a["Slide Down"].clip;
				a["Slide Down"].wrapMode = WrapMode.Once;
				a.Play();
			}
			
			if(PlayerRenderSprite != null)
			{
				Animation a = PlayerRenderSprite.GetComponent<Animation>();
				a["Character Slide Right"].time = a["Character Slide Right"].length;
				a["Character Slide Right"].enabled = true;
				a["Character Slide Right"].speed = -1;
				a.clip = a["Character Slide Right"].clip;
				a["Character Slide Right"].wrapMode = WrapMode.Once;
				a.Play();

				// ActiveAnimation is switched on alongside the reversed character slide.
				ActiveAnimation aa = PlayerRenderSprite.GetComponent<ActiveAnimation>();
				aa.enabled = true;
			}
		}
	}
	
}
