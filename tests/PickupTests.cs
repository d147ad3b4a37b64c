using System;
using UnityEngine;
using Xunit;

// Jobs 4 and 5: the first tile of every run (example/DaveRun.cs) holds coins and then a letter in the middle lane and
// a pickup slot in each side lane; each other tile a crate 20 in and a wall 45 in, in the middle lane.
[Collection("Game")]
public class PickupTests
{
	readonly GameFixture mGame;

	public PickupTests(GameFixture game)
	{
		mGame = game;
	}

	// Steps until done, as a player who after the first tile slides through each crate and goes round each wall.
	bool Play(Func<bool> done, int maxFrames)
	{
		return mGame.StepUntil(delegate
		{
			GameObject tile = Game.track.GetCurrentTile();
			if (tile != null && tile != TrackManager.tiles[0] && !Game.run.IsFlying())
			{
				float z = Game.player.transform.position.z - tile.transform.position.z;
				if (z > 15f && z < 19f && !Game.run.IsSliding())
					Input.Press(KeyCode.DownArrow);
				else if (z > 41.5f && z < 46.5f && Game.run.targetLane == 0)
					Input.Press(KeyCode.LeftArrow);
				else if ((z < 41.5f || z > 46.5f) && Game.run.targetLane != 0)
					Input.Press(KeyCode.RightArrow);
			}
			return done();
		}, maxFrames);
	}

	void EndRun()
	{
		Assert.True(mGame.StepUntil(delegate { return Game.state == GameState.conclusion; }, 1200));
		Game.ChangeState(GameState.menu);
	}

	static void SpecificItems(string kind)
	{
		foreach (TrackItem slot in TrackManager.tiles[0].GetComponentsInChildren<TrackItem>(true))
		{
			if (slot.name == "PickupSlot")
				slot.SpecificItem = kind;
		}
	}

	// Frames until the longest running powerup ends (levels and promos lengthen them), and a second more.
	static int Remaining()
	{
		float longest = 0f;
		foreach (Powerup powerup in Game.run.currentPowers)
			longest = Math.Max(longest, powerup.mTimer.TimeRemaining());
		return (int)(longest * 60f) + 60;
	}

	static Pickup FirstTilePickup(ePickupType kind)
	{
		return TrackManager.tiles[0].transform.Find("PickupSlot/" + kind).GetComponent<Pickup>();
	}

	// The side slots show a magnet: picked up in the left lane it pulls in the middle lane's coins. Then the others
	// start together, the HUD showing each with its time left, and the football last; each runs its time and takes
	// its effect back.
	[Fact]
	public void CoinsCountAndEachPowerupStartsActsAndEnds()
	{
		SpecificItems("magnet");
		mGame.StartRun();
		SpecificItems("");
		Input.Press(KeyCode.LeftArrow);
		Assert.True(Play(delegate { return Game.run.magnet; }, 300));
		Assert.True(Play(delegate { return Game.run.score.coins > 0; }, 120));
		Assert.True(Game.player.transform.position.x < -2f);
		Assert.Equal(Game.run.score.coins * Game.run.score.coinsMultiplier + (int)Game.run.score.distance, Game.run.score.GetScore());

		FirstTilePickup(ePickupType.jumpShoes).CollectPickup();
		FirstTilePickup(ePickupType.invulnerability).CollectPickup();
		FirstTilePickup(ePickupType.doubleStars).CollectPickup();
		Assert.Equal(14.5f, Game.run.jumpForce);
		Assert.True(Game.run.jumpShoes && Game.run.invulnerability);
		mGame.Step(30);
		Assert.True(Game.run.score.distance > Game.run.score.yardsTravelled);
		Assert.Equal(4, Game.run.currentPowers.Count);
		UIShowPowerup shown = RunUI.GetGameHud().Find("HUD Main/Powerup0").GetComponent<UIShowPowerup>();
		Assert.Equal(ePowerupType.magnet, shown.powerupType);
		Assert.InRange(shown.slider.sliderValue, 0.01f, 0.99f);

		Assert.True(Play(delegate { return !Game.run.HasPowerup(); }, Remaining()));
		Assert.False(Game.run.magnet || Game.run.jumpShoes || Game.run.invulnerability);
		Assert.Equal(9.5f, Game.run.jumpForce);
		float bonus = Game.run.score.distance - Game.run.score.yardsTravelled;
		mGame.Step(30);
		Assert.Equal(bonus, Game.run.score.distance - Game.run.score.yardsTravelled);
		Assert.False(shown.Activated);

		FirstTilePickup(ePickupType.football).CollectPickup();
		Assert.True(Play(delegate { return Game.run.IsFlying(); }, 60));
		float from = Game.player.transform.localPosition.z;
		Assert.True(Play(delegate { return !Game.run.IsFlying() && !Game.run.HasPowerup(); }, Remaining() * 2));
		Assert.True(Game.player.transform.localPosition.z - from > 100f);
		Assert.Equal(GameState.gamePlay, Game.state);
		EndRun();
	}

	// With jump shoes on, an arc coin at the runner's height is paid once and goes back to its pool once.
	[Fact]
	public void AnArcCoinPaysOnceWithJumpShoes()
	{
		mGame.StartRun();
		FirstTilePickup(ePickupType.jumpShoes).CollectPickup();
		mGame.Step(60);
		int coins = Game.run.score.coins;
		GameObject coin = CoinLine.AddCoin(Game.player.transform.position + new Vector3(0f, 0.5f, 3f), "arcCoin").gameObject;
		Assert.True(mGame.StepUntil(delegate { return Game.run.score.coins != coins; }, 30));
		Assert.Equal(coins + Game.run.score.coinsMultiplier, Game.run.score.coins);
		Assert.Single(ItemPools.mPoolIdleCoins, coin);
		EndRun();
	}

	// While a promo is unlocked the first tile's line is golden arches: the n-th adds n more, and at the run's end
	// they go back to their own pool.
	[Fact]
	public void GoldenArchesPayMoreAlongTheLine()
	{
		Game.profile.UnlockBribeRixPromotion(3);
		mGame.StartRun();
		Game.profile.ResetBribeRixPromotions();
		int paid = 0;
		for (int n = 1; n <= 4; n++)
		{
			Assert.True(Play(delegate { return Game.run.score.coins != paid; }, 120));
			paid += (1 + n) * Game.run.score.coinsMultiplier;
			Assert.Equal(paid, Game.run.score.coins);
		}
		EndRun();
		Assert.Empty(ItemPools.mPoolActiveGoldenArches);
		Assert.True(ItemPools.mPoolIdleGoldenArches.Count >= 8);
	}

	// One letter of "KICK" is missing: the first tile's letter is that one; collecting it completes the word, which
	// sets off fireworks and lights up the popup; the next tile laid with a letter starts a new word.
	[Fact]
	public void LettersFillTheWordAndAFullWordMovesOnToTheNext()
	{
		Game.profile.SetCurrentWordToCollect("KICK");
		Game.profile.SetLettersCollected("KI.K");
		mGame.StartRun();
		int logged = mGame.Log.Length;
		Assert.True(Play(delegate { return Game.profile.GetLettersCollected() == "KICK"; }, 300));
		Assert.Contains("[audio] soundLoud plays fireworks", mGame.Log.Substring(logged));
		UIWordCollector popup = GameObject.FindGameObjectWithTag("WordPopup").GetComponent<UIWordCollector>();
		Assert.Equal("KICK", popup.WordOfTheDay);
		foreach (GameObject letter in popup.LetterObjects)
		{
			Assert.Equal(popup.ActiveColor, letter.GetComponent<UILabel>().color);
		}

		Assert.True(Play(delegate { return Game.profile.GetCurrentWordToCollect() != "KICK"; }, 300));
		Assert.Equal(new string('.', Game.profile.GetCurrentWordToCollect().Length), Game.profile.GetLettersCollected());
		EndRun();
	}
}
