using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Where the Menus level's panels are, as the scene's slide animations and tweens leave them: on screen, or parked
/// above it, where the UI camera's touches do not reach. Each state brings its panel in: the main menu in the menu,
/// the HUD during a run, the pause panel while paused; when a run ends the continue popup comes down over the HUD.
/// The buttons that move between panels (UIHandlePanelTransition, each with a PanelSlide) bring their target in:
/// a menu's panel, the results after the popup's end button until the way home, the HUD after a continue.
/// </summary>
public class ScreenLayout : MonoBehaviour
{
	static readonly Vector3 sOffScreen = new Vector3(0f, 2000f, 0f);
	static readonly Dictionary<Panels, string> sPanels = new Dictionary<Panels, string>
	{
		{ Panels.Main, "_Panel Main" }, { Panels.HUD, "HUD Main" }, { Panels.MoreGames, "Panel MoreGames" },
		{ Panels.Pause, "Panel Pause" }, { Panels.Player, "Panel Player" }, { Panels.Score, "Panel Score" },
		{ Panels.Settings, "Panel Settings" }, { Panels.Shop, "Panel Shop" }, { Panels.Spin, "Spinner Panel" },
		{ Panels.Stats, "Panel Stats" },
	};

	static Panels sShown = Panels.Main;
	GameState mState;

	public static void Show(Panels panel)
	{
		sShown = panel == Panels.UnPause ? Panels.HUD : panel;
	}

	void LateUpdate()
	{
		if (Game.state != mState)
		{
			mState = Game.state;
			if (mState == GameState.menu)
				sShown = Panels.Main;
			else if (mState == GameState.gameIntro || mState == GameState.gamePlay)
				sShown = Panels.HUD;
			else if (mState == GameState.paused)
				sShown = Panels.Pause;
		}
		bool popup = mState == GameState.conclusion && sShown == Panels.HUD;
		foreach (KeyValuePair<Panels, string> panel in sPanels)
		{
			Place(panel.Value, panel.Key == sShown && !popup);
		}
		Place("Popup Continue", popup);
	}

	void Place(string panel, bool shown)
	{
		transform.Find(panel).localPosition = shown ? Vector3.zero : sOffScreen;
	}
}

/// <summary>
/// The slide on a button that moves between panels: a press brings the button's target panel on screen.
/// </summary>
public class PanelSlide : MonoBehaviour
{
	void OnPress(bool isPressed)
	{
		if (isPressed)
			ScreenLayout.Show(GetComponent<UIHandlePanelTransition>().TargetPanel);
	}
}
