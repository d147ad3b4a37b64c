using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The player's jersey and skin colour. jerseys is the jersey table (Resources "Data/Jerseys"): a CSVTable keyed
/// "0".."n-1" with columns icon, team (the full name), label and productID, where jersey n is team n's and jersey 0
/// the free practice jersey. The skin colours (Resources "Data/SkinColors", r g b from 0 to 255) are keyed by
/// SkinColor. A model (the runner, and the player screen's preview "ContinuePlayerMesh") wears two materials: its
/// jersey's ("Jerseys/Jersey_" + icon) and the skin material, whose colour SetSkinColor sets. The player screen's
/// objects are under the HUD's "Panel Player".
/// </summary>
public static class Customize
{
	public static CSVTable jerseys;
	public static int previewJerseyIndex;

	private static CSVTable sSkinColors;
	private static NameValidatorRPC sJerseyNameValidator;
	private static string sJerseyName;
	private static float sRequestTime;

	public static void LoadJerseyDefinitions()
	{
		jerseys = new CSVTable(((TextAsset)Resources.Load("Data/Jerseys")).text);
	}

	public static void LoadJerseys()
	{
		if (jerseys == null)
		{
			LoadJerseyDefinitions();
		}
	}

	public static void LoadSkinColorDefinitions()
	{
		sSkinColors = new CSVTable(((TextAsset)Resources.Load("Data/SkinColors")).text);
	}

	public static string GetTeamIcon(int team)
	{
		LoadJerseys();
		return "Team_" + jerseys[team.ToString()]["icon"];
	}

	public static string GetTeamLabel(int team)
	{
		LoadJerseys();
		return jerseys[team.ToString()]["label"];
	}

	public static string GetFullTeamName(int team)
	{
		LoadJerseys();
		return jerseys[team.ToString()]["team"];
	}

	/// <summary>
	/// Null when the previewed jersey is not for sale.
	/// </summary>
	public static string GetPreviewJerseyProductID()
	{
		LoadJerseys();
		string productID = jerseys[previewJerseyIndex.ToString()]["productID"];
		if (string.IsNullOrEmpty(productID))
		{
			return null;
		}
		return productID;
	}

	public static void RewardJersey(string productID)
	{
		LoadJerseys();
		foreach (KeyValuePair<string, Dictionary<string, string>> jersey in jerseys)
		{
			if (jersey.Value["productID"] == productID)
			{
				Game.profile.UnlockJersey(int.Parse(jersey.Key));
			}
		}
		UpdatePurchaseButton();
	}

	/// <summary>
	/// Colours the skin of every model.
	/// </summary>
	public static void SetSkinColor(int skinColorIndex)
	{
		Dictionary<string, string> skin = sSkinColors[skinColorIndex.ToString()];
		GetSkinMaterial().color = new Color(int.Parse(skin["r"]) / 255f, int.Parse(skin["g"]) / 255f, int.Parse(skin["b"]) / 255f);
	}

	/// <summary>
	/// Dresses the runner in the saved team's jersey, or the practice jersey when that one is not owned.
	/// </summary>
	public static void SetJerseyFromPrefs()
	{
		int team = Game.profile.GetTeam();
		CompositeJersey(Game.profile.JerseyIsOwned(team) ? team : 0);
	}

	/// <summary>
	/// Joins team index and wears its jersey, the practice jersey while that one is not owned.
	/// </summary>
	public static void SwapJersey(int index)
	{
		Game.profile.SetTeam(index);
		SetJerseyFromPrefs();
	}

	public static void PreviewJersey(int index)
	{
		previewJerseyIndex = index;
		PreviewCustomization(index);
	}

	/// <summary>
	/// Dresses the preview in jersey index; the preview is found only while the player screen is active.
	/// </summary>
	public static void PreviewCustomization(int index)
	{
		GameObject preview = GameObject.Find("ContinuePlayerMesh");
		if (preview != null)
		{
			Dress(preview, index);
		}
	}

	/// <summary>
	/// Dresses the runner and the preview in jersey index.
	/// </summary>
	public static void CompositeJersey(int index)
	{
		Dress(Game.run.runner.gameObject, index);
		PreviewCustomization(index);
	}

	private static void Dress(GameObject model, int index)
	{
		LoadJerseys();
		Material jersey = (Material)Resources.Load("Jerseys/Jersey_" + jerseys[index.ToString()]["icon"], typeof(Material));
		model.renderer.materials = new Material[] { jersey, GetSkinMaterial() };
	}

	private static Material GetSkinMaterial()
	{
		return (Material)Resources.Load("Jerseys/Skin", typeof(Material));
	}

	public static void UpdatePreviewIcon(int index)
	{
		RunUI.GetGameHud().Find("Panel Player/PreviewTeamLogo").GetComponent<UISprite>().spriteName = GetTeamIcon(index);
	}

	/// <summary>
	/// The purchase button (UIJerseySwap) equips the previewed jersey when it is owned, else buys it.
	/// </summary>
	public static void UpdatePurchaseButton()
	{
		UILabel label = RunUI.GetGameHud().Find("Panel Player/ButtonPurchase/Label").GetComponent<UILabel>();
		label.text = Game.profile.JerseyIsOwned(previewJerseyIndex) ? "EQUIP" : "BUY";
	}

	public static void UpdateTeamIcons()
	{
		foreach (GameObject iconSprite in GameObject.FindGameObjectsWithTag("TeamLogoSprite"))
		{
			iconSprite.GetComponent<UISprite>().spriteName = GetTeamIcon(Game.profile.GetTeam());
		}
	}

	/// <summary>
	/// The main menu's button to the player screen names the player's team.
	/// </summary>
	public static void UpdatePlayerPanelButton()
	{
		UILabel label = RunUI.GetGameHud().Find("_Panel Main/ButtonPlayer/Label").GetComponent<UILabel>();
		label.text = GetTeamLabel(Game.profile.GetTeam());
	}

	/// <summary>
	/// Slides in the popup offering the team's jersey when the player does not own it (UIPlayerGetJerseyPopupButton
	/// slides it out).
	/// </summary>
	public static void UpdateJerseyPopup()
	{
		int team = Game.profile.GetTeam();
		if (!Game.profile.JerseyIsOwned(team))
		{
			Game.ui.PlayAnim(RunUI.GetGameHud().Find("Panel Player/GetJerseyPopup").gameObject, "Slide Down", 1f, 0f);
		}
	}

	/// <summary>
	/// Previews the player's team, with the saved name and number on the preview's back.
	/// </summary>
	public static void EnteredPlayerScreen()
	{
		int team = Game.profile.GetTeam();
		PreviewJersey(team);
		UpdatePreviewIcon(team);
		Transform preview = GameObject.Find("ContinuePlayerMesh").transform;
		preview.Find("NameText").GetComponent<TextMesh>().text = Game.profile.GetPlayerName();
		preview.Find("NumberText").GetComponent<TextMesh>().text = Game.profile.GetPlayerNumber().ToString();
	}

	/// <summary>
	/// Wears the saved jersey again and keeps what the preview's back shows: a number that parses is stored, a
	/// changed name first goes to the server's jersey-name check, as the tutorial sends the gamer tag.
	/// </summary>
	public static void ExitedPlayerScreen()
	{
		SetJerseyFromPrefs();
		Transform preview = RunUI.GetGameHud().Find("Panel Player/ContinuePlayerMesh");
		int number;
		if (int.TryParse(preview.Find("NumberText").GetComponent<TextMesh>().text, out number))
		{
			Game.profile.SetPlayerNumber(number);
		}
		string name = preview.Find("NameText").GetComponent<TextMesh>().text;
		if (name != Game.profile.GetPlayerName() && sJerseyNameValidator == null)
		{
			sJerseyName = name;
			sJerseyNameValidator = new NameValidatorRPC(name, "jerseyName", JerseyNameValidation);
			sJerseyNameValidator.Init();
			sRequestTime = Time.realtimeSinceStartup;
			UIMessageDialog.Show(MessageDialogType.NameIsChanging, "Connecting to server...", false);
		}
	}

	/// <summary>
	/// Pumps the jersey-name check every frame; with no answer in the tutorial's time it ends as unanswered.
	/// </summary>
	public static void UpdateJerseyNameChange()
	{
		if (sJerseyNameValidator == null)
		{
			return;
		}
		if (sRequestTime + Tutorial.requestTimeout < Time.realtimeSinceStartup)
		{
			JerseyNameValidation(new Hashtable());
		}
		else
		{
			sJerseyNameValidator.Update();
		}
	}

	/// <summary>
	/// The name is stored once the server takes it; refused or unanswered, the stored one stays.
	/// </summary>
	private static void JerseyNameValidation(Hashtable content)
	{
		UIMessageDialog.Hide(MessageDialogType.NameIsChanging);
		string error;
		if (NameValidator.GetRPCUsernameResponse(content, out error))
		{
			Game.profile.SetPlayerName(sJerseyName);
			UIMessageDialog.Show(MessageDialogType.BadPlayerName, "Player name change success!", true);
		}
		else
		{
			UIMessageDialog.Show(MessageDialogType.BadPlayerName, error, true);
		}
		sJerseyNameValidator = null;
	}
}
