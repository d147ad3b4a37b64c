using UnityEngine;

/// <summary>
/// The Menus level's pieces of a run, under GAMEHUDUI as RunUI and Game reach them: the HUD's head start button
/// (Game.HeadStart) and pause button, the word popup (tag "WordPopup"), the pause panel with the word of the day so far
/// (tag "WOTD"), the continue popup that RunUI shows when a run ends (with the advert button), and the quit panel that
/// the back button slides in from the menu. A press of the pause, resume, continue or end button also tells the back
/// button what it presses next. The console shows the labels that a player reads here each time they change.
/// </summary>
public static class MenusRun
{
	public static void Build(GameObject hud)
	{
		GameObject main = hud.transform.Find("HUD Main").gameObject;
		Printed(Scene.Label("Count", Scene.Add<UIUseHeadstart>("ButtonHeadstart", main).gameObject));
		MenusPickups.Build(main);
		// The pause button during play, the pause panel with its resume button while paused.
		GameObject pause = Button("PauseButton", main, Panels.HUD, Panels.Pause);
		pause.AddComponent<UIPauseButton>();
		pause.AddComponent<UISetActivateByGameState>().EnabledGameState = GameState.gamePlay;
		GameObject pausePanel = Scene.Panel("Panel Pause", hud);
		pausePanel.AddComponent<UISetActivateByGameState>().EnabledGameState = GameState.paused;
		GameObject resume = Button("ButtonResume", pausePanel, Panels.Pause, Panels.UnPause);
		pause.AddComponent<UISetBackbuttonButton>().NextBackbuttonButton = resume;
		resume.AddComponent<UISetBackbuttonButton>().NextBackbuttonButton = pause;
		// The word of the day so far on the pause panel (tag "WOTD", which a letter pickup updates while it is shown):
		// the pause button, once it has shown the panel, has it laid out from the profile.
		GameObject word = MenusPickups.Word<UIPauseWordCollection>("WordOfTheDay", pausePanel).gameObject;
		word.tag = "WOTD";
		word.AddComponent<WordToConsole>();
		Scene.Send(pause, word, "GetWord");

		// RunUI shows one of the continue buttons, as the stars allow; too few offers a star pack instead.
		RunUI ui = hud.GetComponent<RunUI>();
		ui.ContinuePopup = Scene.Panel("Popup Continue", hud);
		ui.ContinuePopup.AddComponent<Animation>();
		ui.ContinuePopup.AddComponent<UIContinuePopup>();
		ui.ContinuePopup.AddComponent<UIFreeContinue>().ContinueSprite = Scene.Add<UISprite>("FreeContinue", ui.ContinuePopup);
		ui.ContinueCost = Printed(Scene.Label("ContinueCost", ui.ContinuePopup)).gameObject;
		ui.ContinueButton = Button("ContinueButton", ui.ContinuePopup, Panels.HUD, Panels.HUD);
		ui.ContinueButton.AddComponent<UISetBackbuttonButton>().NextBackbuttonButton = pause;
		ui.PurchasePopup = Scene.Panel("Popup Purchase", ui.ContinuePopup);
		ui.PurchasePopup.AddComponent<UIConfirmContinuePurchase>().ContinueDialog = Printed(Scene.Label("ContinueDialog", ui.PurchasePopup));
		ui.ContinueButtonPurchase = Scene.Send(Scene.Obj("ContinueButtonPurchase", ui.ContinuePopup), ui.PurchasePopup, "UpdateDialog");
		ui.ContinueButton.SetActive(false);
		ui.ContinueButtonPurchase.SetActive(false);
		GameObject end = Button("EndButton", ui.ContinuePopup, Panels.HUD, Panels.Score);
		end.tag = "EndButton";
		// The end button leaves for the results, where back skips the count.
		UISetBackbuttonButton back = end.AddComponent<UISetBackbuttonButton>();
		back.NextBackButtonPath = "Panel Score/ButtonSkip";
		back.ClearBackbutton = false;
		// The advert of its placement "continue".
		Scene.Add<ShowAdvert>("ButtonAdvert", ui.ContinuePopup);

		GameObject quit = Scene.Panel("Panel Quit", hud);
		quit.AddComponent<Animation>();
		Printed(Scene.Label("QuitLabel", quit)).text = "Press back again to quit";
		quit.SetActive(false);
	}

	// A button (its collider makes it enabled) that asks the UI to move from one panel to another.
	static GameObject Button(string name, GameObject parent, Panels from, Panels to)
	{
		GameObject button = Scene.Transition(name, parent, from, to);
		Scene.Button(button);
		return button;
	}

	static UILabel Printed(UILabel label)
	{
		label.gameObject.AddComponent<LabelToConsole>();
		return label;
	}
}

// What the console shows of a label: its text, printed when it changes while the label is shown.
public class LabelToConsole : MonoBehaviour
{
	string mShown = "";

	void Update()
	{
		string text = GetComponent<UILabel>().text;
		if (text != mShown)
		{
			mShown = text;
			Debug.Log("[" + name + "] " + text);
		}
	}
}

// What the console shows of a word of the day: the word and the letters collected so far (the others as dots), printed
// when it changes while shown and each time it is shown again.
public class WordToConsole : MonoBehaviour
{
	string mShown = "";

	void OnDisable()
	{
		mShown = "";
	}

	void Update()
	{
		UIPauseWordCollection word = GetComponent<UIPauseWordCollection>();
		string collected = "";
		foreach (GameObject letter in word.LetterObjects)
		{
			UILabel label = letter.GetComponentInChildren<UILabel>();
			collected += label.color.Equals(word.ActiveColor) ? label.text : ".";
		}
		string text = collected.Length > 0 ? word.WordOfTheDay + ", collected " + collected : "";
		if (text != mShown)
		{
			mShown = text;
			Debug.Log("[" + name + "] " + text);
		}
	}
}
