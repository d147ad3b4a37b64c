using UnityEngine;

/// <summary>
/// The Menus level's pieces of a run, under GAMEHUDUI as RunUI and Game reach them: the HUD's head start button
/// (Game.HeadStart), the word popup (tag "WordPopup"), and the continue popup that RunUI shows when a run ends.
/// </summary>
public static class MenusRun
{
	public static void Build(GameObject hud)
	{
		GameObject main = hud.transform.Find("HUD Main").gameObject;
		Scene.Add<UIUseHeadstart>("ButtonHeadstart", main);
		Scene.Add<UIWordCollector>("WordCollection", main).tag = "WordPopup";
		RunUI ui = hud.GetComponent<RunUI>();
		ui.ContinuePopup = Scene.Panel("Popup Continue", hud);
		ui.ContinuePopup.AddComponent<Animation>();
		ui.ContinuePopup.AddComponent<UIContinuePopup>();
		ui.ContinueCost = Scene.Label("ContinueCost", ui.ContinuePopup).gameObject;
		ui.ContinueButton = Scene.Obj("ContinueButton", ui.ContinuePopup);
		ui.ContinueButtonPurchase = Scene.Obj("ContinueButtonPurchase", ui.ContinuePopup);
	}
}
