using UnityEngine;
using Xunit;

// Jobs 6, 7, 8 and 21 with the run's HUD of example/MenusRun.cs: the pause key pauses the run, its panel showing the
// word of the day so far, and resumes it where it was; after a crash the continue button pays 2^n stars (or a free
// continue) and the same run goes on, too few stars are refused with the offer of a star pack; back presses the
// button each press registered: the end button (to the results), the results' skip and home buttons (to the menu); a
// head start is spent and throws the runner ahead; back twice from the menu quits.
[Collection("Game")]
public class PauseContinueTests
{
	readonly GameFixture mGame;
	readonly Transform mHud = RunUI.GetGameHud();

	public PauseContinueTests(GameFixture game)
	{
		mGame = game;
	}

	static float Z
	{
		get { return Game.player.transform.localPosition.z; }
	}

	void StartRun()
	{
		Game.profile.mBribeRixFreeContinueUseNext = false;
		mGame.StartRun();
	}

	void Crash()
	{
		Assert.True(mGame.StepUntil(delegate { return Game.state == GameState.conclusion; }, 1200));
	}

	void Back()
	{
		Input.Press(KeyCode.Escape);
		mGame.Step(3);
	}

	// From the continue popup to the results and the menu, by the back button.
	void EndRun()
	{
		Back();
		Back();
		Back();
		Assert.Equal(GameState.menu, Game.state);
	}

	void Press(string path)
	{
		mHud.Find(path).gameObject.SendMessage("OnPress", true);
	}

	string Text(string path)
	{
		return mHud.Find(path).GetComponent<UILabel>().text;
	}

	[Fact]
	public void ThePauseKeyFreezesTheRunAndResumesIt()
	{
		Game.profile.SetCurrentWordToCollect("KICK");
		Game.profile.SetLettersCollected("KI.K");
		StartRun();
		mGame.Step(30);
		Input.Press(KeyCode.P);
		mGame.Step(2);
		Assert.Equal(GameState.paused, Game.state);
		// The pause panel shows the word of the day, its collected letters lit.
		UIPauseWordCollection word = mHud.Find("Panel Pause/WordOfTheDay").GetComponent<UIPauseWordCollection>();
		Assert.Equal("KICK", word.WordOfTheDay);
		Assert.Equal(word.ActiveColor, word.LetterObjects[1].GetComponent<UILabel>().color);
		Assert.Equal(word.InactiveColor, word.LetterObjects[2].GetComponent<UILabel>().color);
		Assert.False(Game.ambientSound.audio.isPlaying);
		float z = Z;
		mGame.Step(60);
		Assert.Equal(z, Z);

		Input.Press(KeyCode.P);
		mGame.Step(2);
		Assert.Equal(GameState.gamePlay, Game.state);
		Assert.True(Game.ambientSound.audio.isPlaying);
		mGame.Step(10);
		Assert.True(Z > z);
		Game.ChangeState(GameState.menu);
	}

	// A paid continue costs 1 star, then 2; a free one costs none and starts the price again at 1.
	[Fact]
	public void AContinuePaysStarsAndTheSameRunGoesOn()
	{
		Game.profile.SetStars(5);
		StartRun();
		Crash();
		int yards = Game.run.HUDElements["yards"];
		Assert.Equal("Use 1^^* to continue!", Text("Popup Continue/ContinueCost"));
		Press("Popup Continue/ContinueButton");
		Assert.True(mGame.StepUntil(delegate { return Game.state == GameState.gamePlay; }, 5));
		Assert.Equal(4, Game.profile.GetStars());
		mGame.Step(60);
		Assert.True(Game.run.HUDElements["yards"] > yards);

		Game.profile.mBribeRixFreeContinueUseNext = true;
		Crash();
		Assert.Equal("Use ^^+ to continue for Free!", Text("Popup Continue/ContinueCost"));
		Press("Popup Continue/ContinueButton");
		Assert.True(mGame.StepUntil(delegate { return Game.state == GameState.gamePlay; }, 5));
		Assert.Equal(4, Game.profile.GetStars());

		Crash();
		Assert.Equal("Use 1^^* to continue!", Text("Popup Continue/ContinueCost"));
		EndRun();
		Assert.Equal(4, Game.profile.GetStars());
	}

	[Fact]
	public void TooFewStarsAreRefusedWithTheOfferOfAStarPack()
	{
		Game.profile.SetStars(0);
		StartRun();
		Crash();
		Assert.False(mHud.Find("Popup Continue/ContinueButton").gameObject.activeSelf);
		Press("Popup Continue/ContinueButtonPurchase");
		Assert.StartsWith("You do not have enough stars to continue!", Text("Popup Continue/Popup Purchase/ContinueDialog"));
		// A continue asked for all the same is dropped.
		Game.ui.HandlePanelTransition(Panels.HUD, Panels.HUD);
		mGame.Step(5);
		Assert.Equal(GameState.conclusion, Game.state);
		EndRun();
	}

	[Fact]
	public void AHeadStartIsSpentAndThrowsTheRunnerOverTheTrack()
	{
		Game.profile.SetConsumablePowerupCount(ePowerupType.headStart, 2);
		StartRun();
		Assert.Equal("2", Text("HUD Main/ButtonHeadstart/Count"));
		Press("HUD Main/ButtonHeadstart");
		Assert.Equal(1, Game.profile.GetConsumablePowerupCount(ePowerupType.headStart));
		Assert.Equal("1", Text("HUD Main/ButtonHeadstart/Count"));
		Assert.True(mGame.StepUntil(delegate { return Game.run.IsFlying(); }, 60));
		// Past the first crate and wall (z 74 and 99), which end a run on foot.
		Assert.True(mGame.StepUntil(delegate { return Z > 150f; }, 300));
		Assert.Equal(GameState.gamePlay, Game.state);
		Game.ChangeState(GameState.menu);
	}

	[Fact]
	public void BackTwiceFromTheMenuQuits()
	{
		Game.ChangeState(GameState.menu);
		RunUI.SetNextBackbuttonButton(null);
		RunUI.Quitting = false;
		Input.Press(KeyCode.Escape);
		mGame.Step(3);
		Assert.True(RunUI.Quitting);
		Assert.False(Engine.quitRequested);
		Input.Press(KeyCode.Escape);
		mGame.Step(3);
		Assert.True(Engine.quitRequested);
		Engine.quitRequested = false;
	}
}
