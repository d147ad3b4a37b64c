using UnityEngine;
using Xunit;

// Job 1: the loader loads the three levels, fills its progress bar, takes the tweak table from the local file when
// no server answers, and the game reaches the menu.
[Collection("Game")]
public class StartTests
{
	readonly GameFixture mGame;

	public StartTests(GameFixture game)
	{
		mGame = game;
	}

	[Fact]
	public void LoadsToTheMenu()
	{
		Assert.NotNull(mGame.tutorialPanel);
		Assert.NotNull(GameObject.Find("GAMEHUDUI"));
		Assert.NotNull(GameObject.Find("GameOperator"));
		Assert.Equal(1f, mGame.progressBar.sliderValue);
		Assert.True(mGame.StepUntil(delegate { return mGame.Log.Contains("Tweak Table Loaded"); }, 600));
		Assert.Contains("pulling from file instead", mGame.Log);
		Assert.Contains("Game state: loading -> menu", mGame.startLog);
		Assert.DoesNotContain("Exception:", mGame.startLog);
		Assert.DoesNotContain("has no receiver", mGame.startLog);
	}
}
