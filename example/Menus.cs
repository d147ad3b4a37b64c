using UnityEngine;

/// <summary>
/// The level "Menus": the menu and HUD ("GAMEHUDUI" with RunUI) and the analytics tracker. Each panel has its own
/// builder; RunUI and Game reach the panels by path under GAMEHUDUI, and ScreenLayout moves them on and off screen.
/// </summary>
public static class Menus
{
	public const int UILayer = 5;

	public static void Build()
	{
		Scene.Add<GA_GameObjectManager>("GA_SystemTracker", null);
		Scene.Add<IAP>("IAP", null);
		GameObject root = Scene.Obj("UI Root (3D)", null);
		Scene.Add<UICamera>("Camera", root);
		GameObject hud = Scene.Obj("GAMEHUDUI", root);
		MainPanel(hud);
		HudMain(hud);
		StumbleBanner(hud);
		Scene.Panel("Panel Stats", hud);
		MenusShop.Build(hud);
		Scene.Panel("Panel Player", hud);
		MenusCustomize.Build(hud);
		MenusTeamContribution.Build(hud);
		MenusPromo.Build(hud);
		MenusSettings.Build(hud);
		hud.AddComponent<RunUI>();
		MenusRun.Build(hud);
		MenusStats.Build(hud);
		hud.AddComponent<ScreenLayout>();
		Scene.Layer(root, UILayer);
		// The widgets' boxes stay out of the world's physics.
		for (int layer = 0; layer < 32; layer++)
		{
			Physics.IgnoreLayerCollision(UILayer, layer, true);
		}
	}

	// The main menu: the score board of the player's team and the buttons around it.
	static void MainPanel(GameObject hud)
	{
		GameObject main = Scene.Panel("_Panel Main", hud);
		main.AddComponent<Animation>();
		Scene.Obj("ButtonMoreGames", Scene.Obj("UpperButtonContainer", main));
		GameObject score = Scene.Obj("ScoreGroup", main);
		Scene.Scoreboard("BestYardsScoreboardLabel", score, 6);
		// The team's rank today, printed as the run's labels are.
		Scene.Label("PlayerNumberLabel", score).gameObject.AddComponent<LabelToConsole>();
		Scene.Label("NameLabel", score);
		Scene.Label("TimeLeftLabel", score);
		GameObject lower = Scene.Obj("LowerButtonContainer", main);
		Scene.Transition("ButtonStats", lower, Panels.Main, Panels.Stats);
	}

	// The in-run HUD.
	static void HudMain(GameObject hud)
	{
		GameObject main = Scene.Panel("HUD Main", hud);
		Scene.Obj("ScoreChild", main);
	}

	static void StumbleBanner(GameObject hud)
	{
		UIStumblePopup banner = Scene.Add<UIStumblePopup>("StumbleBanner", hud);
		banner.tag = "StumbleBanner";
		banner.gameObject.AddComponent<Animation>();
		banner.panel = Scene.Panel("StumblePanel", banner.gameObject);
	}
}
