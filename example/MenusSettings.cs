using UnityEngine;

/// <summary>
/// The Menus level's settings panel "Panel Settings" under GAMEHUDUI, reached from the main menu's "ButtonSettings":
/// the sound checkbox (UIToggleSound), the Notifications and Vibration checkboxes read from Info/Settings.csv
/// (UIDataStore, UIReadInfo) and written back by "ButtonSave" (UISavePanelSettings), the feedback and report-a-problem
/// links (UIOpenURL) and the developers' free-coins button (UICheatFreeCoins). The panel comes on when the game
/// reaches the menu (UIDisablePanelsOnGameState on GAMEHUDUI), so its scripts start after the DaveRun level has
/// loaded the profile and made the sound objects that UIToggleSound sets.
/// </summary>
public static class MenusSettings
{
	public static void Build(GameObject hud)
	{
		Scene.Transition("ButtonSettings", hud.transform.Find("_Panel Main").gameObject, Panels.Main, Panels.Settings);
		GameObject panel = Scene.Panel("Panel Settings", hud);
		panel.AddComponent<UIDataStore>().DataStores = new string[] { "Settings" };
		UICheckbox sound = Scene.Add<UICheckbox>("ButtonSound", panel);
		sound.gameObject.AddComponent<UIToggleSound>().checkbox = sound;
		UISavePanelSettings save = Scene.Add<UISavePanelSettings>("ButtonSave", panel);
		save.file = "Settings";
		save.SaveObjects = new GameObject[] { Setting("Notifications", panel), Setting("Vibration", panel) };
		Scene.Add<UIOpenURL>("ButtonFeedback", panel).urlType = UIOpenURL.URLType.Feedback;
		Scene.Add<UIOpenURL>("ButtonReportProblem", panel).urlType = UIOpenURL.URLType.ReportProblem;
		UICheatFreeCoins cheat = Scene.Add<UICheatFreeCoins>("ButtonFreeCoins", panel);
		cheat.CoinLabel = Scene.Label("Label", cheat.gameObject);
		Scene.Transition("ButtonBack", panel, Panels.Settings, Panels.Main);
		panel.SetActive(false);
		UIDisablePanelsOnGameState show = hud.AddComponent<UIDisablePanelsOnGameState>();
		show.Panels = new Object[] { panel };
		show.ActivateState = GameState.menu;
		show.DeactivateState = GameState.gameIntro;
	}

	// A checkbox shown from its row of the Settings table.
	static GameObject Setting(string name, GameObject panel)
	{
		UIReadInfo read = Scene.Add<UIReadInfo>(name, panel);
		read.gameObject.AddComponent<UICheckbox>();
		read.Table = "Settings";
		read.Key = name;
		read.Value = "value";
		return read.gameObject;
	}
}
