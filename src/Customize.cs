using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's jersey and skin colour. jerseys is the jersey table (Resources "Data/Jerseys"): a CSVTable keyed
/// "0".."n-1" with columns icon, team (the full name), label and productID, where jersey n is team n's and jersey 0
/// the free practice jersey. The skin colours (Resources "Data/SkinColors") are keyed by SkinColor. Members that
/// dress the 3D models or the player screen's buttons are empty until those objects exist.
/// </summary>
public static class Customize
{
	public static CSVTable jerseys;
	public static int previewJerseyIndex;

	private static CSVTable sSkinColors;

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
		if (string.IsNullOrEmpty(productID) || productID == "none")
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
	}

	public static void SetSkinColor(int skinColorIndex)
	{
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
	/// Wears an owned jersey: its team becomes the player's team.
	/// </summary>
	public static void SwapJersey(int index)
	{
		Game.profile.SetTeam(index);
		CompositeJersey(index);
	}

	public static void PreviewJersey(int index)
	{
		previewJerseyIndex = index;
		PreviewCustomization(index);
	}

	public static void PreviewCustomization(int index)
	{
	}

	public static void CompositeJersey(int index)
	{
	}

	public static void UpdatePreviewIcon(int index)
	{
	}

	public static void UpdatePurchaseButton()
	{
	}

	public static void UpdateTeamIcons()
	{
		foreach (GameObject iconSprite in GameObject.FindGameObjectsWithTag("TeamLogoSprite"))
		{
			iconSprite.GetComponent<UISprite>().spriteName = GetTeamIcon(Game.profile.GetTeam());
		}
	}

	public static void UpdatePlayerPanelButton()
	{
	}

	public static void UpdateJerseyPopup()
	{
	}

	public static void EnteredPlayerScreen()
	{
		PreviewJersey(Game.profile.GetTeam());
	}

	public static void ExitedPlayerScreen()
	{
		SetJerseyFromPrefs();
	}
}
