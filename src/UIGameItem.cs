/*
 * Fills one entry of the games list. SetGameItem sets company, title, icon and link through the
 * single setters, and each setter does nothing when its widget is unassigned.
 */
using UnityEngine;

public class UIGameItem : MonoBehaviour {

	public UILabel CompanyTitle;
	public UILabel GameTitle;
	public UISprite GameIcon;
	public string GameURL;
	public UIOpenURL URLButton;
	
	/// <summary>
	/// The link is stored on URLButton, not in the GameURL field.
	/// </summary>
	public void SetGameURL(string url)
	{
		if(URLButton != null)
		{
			URLButton.url = url;
		}
	}
	
	public void SetGameTitle(string title)
	{
		if(GameTitle != null)
		{
			GameTitle.text = title;
		}
	}
	
	public void SetCompanyTitle(string title)
	{
		if (CompanyTitle != null)
		{
			CompanyTitle.text = title;
		}
	}
	
	public void SetGameIcon(string spriteName)
	{
		if(GameIcon != null)
		{
			GameIcon.spriteName = spriteName;
		}
	}
	
	public void SetGameItem(string company, string game, string sprite, string url)
	{
		SetCompanyTitle(company);
		SetGameTitle(game);
		SetGameIcon(sprite);
		SetGameURL(url);
	}
}
