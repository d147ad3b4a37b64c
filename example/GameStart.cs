using UnityEngine;

/// <summary>
/// What the engine does before the game's scripts run: the levels and prefabs it can load, and the loader scene
/// ("GameLoader" with LoadGame, and the loading screen that LoadGame fills and fades).
/// </summary>
public static class GameStart
{
	public static void Register()
	{
		Engine.RegisterLevel("TutorialUI", TutorialUI.Build);
		Engine.RegisterLevel("Menus", Menus.Build);
		Engine.RegisterLevel("DaveRun", DaveRun.Build);
		Prefabs.Build();
	}

	public static void Boot()
	{
		Engine.RegisterLevel("Loader", BuildLoader);
		Engine.LoadLevel("Loader");
	}

	// LoadGame's debug flags (public fields the scene sets), named on the command line, e.g. --skipTutorial.
	public static string[] flags = new string[0];

	static void BuildLoader()
	{
		// "SaveData" wakes first, so the profile is loaded before LoadGame's debug flags change it; Game.Awake finds it.
		Scene.Add<SaveData>("SaveData", null);
		LoadGame loader = Scene.Add<LoadGame>("GameLoader", null);
		foreach (string flag in flags)
		{
			typeof(LoadGame).GetField(flag.TrimStart('-')).SetValue(loader, true);
		}
		GameObject root = Scene.Obj("UI Root (2D)", null);
		GameObject screen = Scene.Obj("Screen Loading", root);
		Scene.Add<UIFadeIn>("SplashScreen", screen).gameObject.AddComponent<UIPanel>();
		Scene.Add<UISlider>("Level Loading Progress Bar", screen);
	}
}
