using UnityEngine;

/// <summary>
/// The level "TutorialUI": the first-run tutorial's panel (Tutorial finds "TutorialPanel" and its popups by name):
/// the instruction, swipe, praise and retry popups, the course-completed popup, the team choice, the name entry and
/// the tutorial's HUD; and the quit prompt RunUI slides in while the tutorial's panel is there. All on the UI layer,
/// destroyed when the menu shows after the tutorial.
/// </summary>
public static class TutorialUI
{
	public static void Build()
	{
		GameObject root = Scene.Obj("TutorialUI", null);
		GameObject panel = Scene.Obj("TutorialPanel", root);
		InitialPopup(panel);
		GameObject instructions = Popup("InstructionPrompt", panel);
		Scene.Obj("Arrow", instructions);
		Scene.Obj("DoubleArrow", instructions);
		Popup("CompletionPopup", panel);
		Scene.Add<UIRetryButton>("RetryButton", Popup("RetryScreen", panel));
		GameObject swipe = Scene.Panel("SwipePrompt", panel);
		Animation arrow = Scene.Add<Animation>("Arrow", swipe);
		foreach (string clip in new string[] { "ArrowUp", "ArrowLeft", "ArrowRight", "ArrowDown" })
		{
			arrow.AddClip(new AnimationClip(), clip);
		}
		GameObject completed = Scene.Panel("TutorialCompleted", panel);
		completed.AddComponent<Animation>();
		completed.AddComponent<PopupLine>();
		completed.SetActive(false);
		ChooseTeam(panel);
		EnterName(panel);
		// The pause button pauses as the HUD's does, the back button then pressing the pause panel's resume.
		GameObject pause = Scene.Transition("PauseButton", Scene.Obj("TutorialHUD", panel), Panels.HUD, Panels.Pause);
		Scene.Button(pause);
		pause.AddComponent<UIPauseButton>();
		UISetBackbuttonButton back = pause.AddComponent<UISetBackbuttonButton>();
		back.NextBackButtonPath = "Panel Pause/ButtonResume";
		back.ClearBackbutton = false;
		Scene.Panel("TutorialQuitPopup", root).AddComponent<Animation>();
		Scene.Layer(root, Menus.UILayer);
		// The level goes, once, when Game tells that the tutorial is over.
		EndTutorialHandler end = null;
		end = delegate
		{
			Game.EndTutorialEvent -= end;
			Object.Destroy(root);
		};
		Game.EndTutorialEvent += end;
	}

	// Shown when the menu first comes up during the tutorial (Game.ChangeState).
	static void InitialPopup(GameObject panel)
	{
		Scene.Panel("InitialPopup", panel).SetActive(false);
	}

	// A hidden popup with the "Body" label that Tutorial.SetMessage writes.
	static GameObject Popup(string name, GameObject panel)
	{
		GameObject popup = Scene.Panel(name, panel);
		popup.AddComponent<PopupLine>();
		Scene.Label("Body", popup);
		popup.SetActive(false);
		return popup;
	}

	// The team buttons (TutorialSetTeam, one per team of the jersey table after the practice squad) and the
	// confirm button they show.
	static void ChooseTeam(GameObject panel)
	{
		GameObject choose = Scene.Panel("ChooseTeam", panel);
		choose.AddComponent<PopupLine>();
		Customize.LoadJerseyDefinitions();
		for (int i = 1; i < Customize.jerseys.Count; i++)
		{
			Scene.Add<TutorialSetTeam>("Team" + Customize.GetTeamLabel(i), choose).index = i;
		}
		Scene.Add<TutorialChooseTeam>("PickTeamButton", choose).gameObject.SetActive(false);
		choose.SetActive(false);
	}

	// The chosen team's logo, the name field (its label is what Tutorial reads) and the button that finishes.
	static void EnterName(GameObject panel)
	{
		GameObject enter = Scene.Panel("EnterName", panel);
		enter.AddComponent<PopupLine>();
		Scene.Add<UISprite>("TeamLogo", enter);
		UIInput input = Scene.Add<UIInput>("SportsNameInput", enter);
		input.label = Scene.Label("Label", input.gameObject);
		// Done leads to the menu, where the back button asks to quit again.
		Scene.Add<GotoMainMenu>("DoneButton", enter).gameObject.AddComponent<UISetBackbuttonButton>();
		enter.SetActive(false);
	}
}

/// <summary>
/// The host's view of a tutorial popup, as the screen would show it: a console line with its name and its
/// message each time it opens.
/// </summary>
public class PopupLine : MonoBehaviour
{
	void OnEnable()
	{
		Transform body = transform.Find("Body");
		Debug.Log("[tutorial] " + name + (body != null ? ": " + body.GetComponent<UILabel>().text : ""));
	}
}
