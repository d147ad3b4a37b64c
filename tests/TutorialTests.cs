using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Job 10: the first-run tutorial (example/TutorialUI.cs, the TrackData tutorial tiles), with the server stand-in for
// the name check. Every tutorial tile is 50 long with its prompt 5 in; its obstacles stand 25 further (the last
// tile's hurdles 15, its bars 33): at the tutorial's 13.4 a second, a key so many frames after the prompt meets them.
[Collection("Game")]
public class TutorialTests : ServerTest
{
	int mFrom;

	public TutorialTests(GameFixture game) : base(game)
	{
	}

	static Transform Panel
	{
		get { return Tutorial.GetTutorialUI().transform; }
	}

	static void Press(string path)
	{
		Panel.Find(path).gameObject.SendMessage("OnPress", true);
	}

	// Restarts the tutorial as its Reset does (save key 0, a fresh Tutorial) at a step, with its level loaded again
	// where the end of a tutorial took it away, and starts its run.
	void Restart(int step)
	{
		if (!GameObject.Find("TutorialUI"))
		{
			Engine.LoadLevel("TutorialUI");
		}
		Game.tutorial.Reset();
		Game.tutorial.SetStep(step);
		Game.ChangeState(GameState.menu);
		Input.Press(KeyCode.Return);
		mFrom = mGame.Log.Length;
	}

	// Waits for the prompt, then presses the key the given number of frames later.
	void Prompt(string text, int frames, KeyCode key)
	{
		Assert.True(mGame.StepUntil(delegate { return mGame.Log.IndexOf("[tutorial] InstructionPrompt: " + text, mFrom) >= 0; }, 900), text);
		mGame.Step(frames);
		Input.Press(key);
		mFrom = mGame.Log.Length;
	}

	// The last tile: over the hurdles, under the bars, to the end of the course; then a team and the name.
	void FinishCourse(string name)
	{
		Prompt("NOW TRY WITHOUT ARROWS!", 41, KeyCode.UpArrow);
		mGame.Step(90);
		Input.Press(KeyCode.DownArrow);
		Assert.True(mGame.StepUntil(delegate { return Game.state == GameState.tutorialConclusion; }, 600));
		Assert.True(Game.tutorial.courseCompleted);
		Assert.True(mGame.StepUntil(delegate { return Panel.Find("ChooseTeam").gameObject.activeSelf; }, 300));
		Press("ChooseTeam/TeamFoxes");
		Press("ChooseTeam/PickTeamButton");
		Assert.Equal(2, Game.profile.GetTeam());
		Assert.True(Panel.Find("EnterName").gameObject.activeSelf);
		Panel.Find("EnterName/SportsNameInput").GetComponent<UIInput>().text = name;
		mFrom = mGame.Log.Length;
		Press("EnterName/DoneButton");
		Assert.True(mGame.StepUntil(delegate { return UIMessageDialog.IsShowing(MessageDialogType.BadPlayerName); }, 600));
		UIMessageDialog.Hide(MessageDialogType.BadPlayerName);
		Assert.Equal(GameState.menu, Game.state);
		Assert.Null(GameObject.Find("TutorialUI"));
	}

	[Fact]
	public void TutorialFollowsTheKeysOffersRetryThenTeamAndNameLeadToTheMenu()
	{
		Restart(0);
		Prompt("SWIPE SIDEWAYS TO SWITCH LANES!", 10, KeyCode.LeftArrow);
		Prompt("SWIPE UP TO JUMP!", 84, KeyCode.UpArrow);
		// No slide under the bars: the crash offers a retry, which starts again at the slide.
		Assert.True(mGame.StepUntil(delegate { return Game.state == GameState.tutorialConclusion; }, 600));
		Assert.Contains(Panel.Find("RetryScreen/Body").GetComponent<UILabel>().text, new string[] { "Try again!", "You can do it!" });
		Press("RetryScreen/RetryButton");
		mFrom = mGame.Log.Length;
		// The back key pauses the retried step, and again resumes it.
		Assert.True(mGame.StepUntil(delegate { return Game.state == GameState.gamePlay; }, 300));
		Input.Press(KeyCode.Escape);
		mGame.Step(2);
		Assert.Equal(GameState.paused, Game.state);
		Input.Press(KeyCode.Escape);
		mGame.Step(2);
		Assert.Equal(GameState.gamePlay, Game.state);
		Prompt("SWIPE DOWN TO SLIDE!", 95, KeyCode.DownArrow);
		Prompt("SLIDE TO BREAK CERTAIN OBSTACLES!", 95, KeyCode.DownArrow);
		Prompt("JUMP OVER DIVING PLAYERS!", 84, KeyCode.UpArrow);

		// An empty name is refused with the server's reason; the stored name stays and the menu comes once.
		string stored = Game.profile.GetAccountName();
		FinishCourse("");
		Assert.Contains("Message dialog: The name cannot be empty.", mGame.Log.Substring(mFrom));
		Assert.Single(Regex.Matches(mGame.Log.Substring(mFrom), "-> menu"));
		Assert.Equal(stored, Game.profile.GetAccountName());

		// Once more from the last step (as a retry there would), by a registered player: the name is taken and saved,
		// and the next start, loading the save, goes straight to the menu.
		Game.profile.SetSolleviaPlayerId(0);
		Game.gOperator.GetComponent<Game>().initiateSolleviaPlayerRegistration();
		Assert.True(mGame.StepUntil(delegate { return Game.profile.GetSolleviaPlayerId() != 0; }, 1200));
		Restart(5);
		FinishCourse("Ace");
		Assert.Contains("Message dialog: Player name change success!", mGame.Log.Substring(mFrom));
		UniState.Flush();
		SaveData.Load();
		Assert.Equal("Ace", Game.profile.GetAccountName());
		Assert.False(new Tutorial().IsActive());
	}
}
