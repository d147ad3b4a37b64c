using UnityEngine;

/// <summary>
/// The level "TutorialUI": the first-run tutorial's panel (Tutorial finds "TutorialPanel" and its popups by name).
/// </summary>
public static class TutorialUI
{
	public static void Build()
	{
		GameObject root = Scene.Obj("TutorialUI", null);
		GameObject panel = Scene.Obj("TutorialPanel", root);
		InitialPopup(panel);
	}

	// Shown when the menu first comes up during the tutorial (Game.ChangeState).
	static void InitialPopup(GameObject panel)
	{
		Scene.Panel("InitialPopup", panel).SetActive(false);
	}
}
