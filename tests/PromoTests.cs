using UnityEngine;
using Xunit;

// Jobs 19 (slot machine promos), 22 (more games and links) and 23 (analytics and partner events) on the Menus
// level's panels, pressed the way NGUI presses.
[Collection("Game")]
public class PromoTests
{
	readonly GameFixture mGame;

	public PromoTests(GameFixture game)
	{
		mGame = game;
	}

	static void Press(Transform button)
	{
		button.gameObject.SendMessage("OnPress", true);
	}

	// With two promos unlocked the menu offers the spinner; a spin picks one of them and sets only its flag, which
	// the next run's score reads (a free continue costs nothing).
	[Fact]
	public void SpinPicksAnUnlockedPromoForTheNextRun()
	{
		Transform hud = RunUI.GetGameHud();
		UILorreVexButtonSwitch selector = hud.Find("_Panel Main/StartButtonSelector").GetComponent<UILorreVexButtonSwitch>();
		Game.profile.ResetBribeRixPromotions();
		selector.CheckUnlocks();
		Assert.True(selector.StartButton.activeSelf);
		// The spinner reached with none unlocked ends its spin at once.
		UISlotMachine machine = hud.Find("Spinner Panel").GetComponent<UISlotMachine>();
		Game.ui.HandlePanelTransition(Panels.Main, Panels.Spin);
		Assert.True(mGame.StepUntil(delegate { return !machine.DoSpin && !machine.Spinning; }, 60));
		Game.ui.HandlePanelTransition(Panels.Spin, Panels.Main);
		Game.profile.UnlockBribeRixPromotion(1);
		Game.profile.UnlockBribeRixPromotion(2);
		selector.CheckUnlocks();
		Assert.True(selector.SpinButton.activeSelf);

		Press(selector.SpinButton.transform);
		Assert.Equal(2, machine.UnlockedSlotMachineItems.Length);
		Press(hud.Find("Spinner Panel/ButtonSpin"));
		Assert.True(mGame.StepUntil(delegate { return !machine.DoSpin && !machine.Spinning; }, 600));
		int promo = machine.UnlockedSlotMachineItems[machine.SelectedItem].GetComponent<UISlotMachineItem>().PromoIndex;
		Assert.Contains("objIndex:   " + promo, mGame.Log);
		Assert.Equal(promo == 1, Game.profile.BribeRixPromoGrippyGlovesActive());
		Assert.Equal(promo == 2, Game.profile.BribeRixPromoFreeGameActive());
		Assert.False(Game.profile.BribeRixPromoJumpyShoesActive());
		Assert.Equal(promo == 2 ? 0 : 1, new Score().GetContinueCost());

		Press(hud.Find("Spinner Panel/ButtonBack"));
		Game.profile.ResetBribeRixPromotions();
		Game.profile.mBribeRixGrippyGlovesUseNext = Game.profile.mBribeRixFreeContinueUseNext = false;
		selector.CheckUnlocks();
	}

	// The list has a divider and a row per game of Data/GamesList; a game's link opens (off the phone, the studio's).
	[Fact]
	public void GamesListIsFilledAndALinkOpens()
	{
		Transform grid = RunUI.GetGameHud().Find("Panel MoreGames/GamesGrid");
		Assert.Equal(4, grid.childCount);
		Assert.Equal("MORE GAMES", grid.Find("0/DividerLabel").GetComponent<UILabel>().text);
		Transform game = grid.Find("2_GameItem");
		Assert.Equal("Tide Pool Puzzle", game.Find("GameTitle").GetComponent<UILabel>().text);
		game.Find("ButtonOpen").gameObject.SendMessage("OnClick");
		Assert.Contains("[url] open http://www.gamestudio.example", mGame.Log);
	}

	// A run's end sends its yards and coins in their ranges and a powerup pickup its item; the continue popup's advert
	// button and the join-team notice reach the partner SDK.
	[Fact]
	public void EventsReachTheirStandInsWithTheGamesValues()
	{
		Game.ChangeState(GameState.menu);
		Game.ChangeState(GameState.gameIntro);
		Assert.True(mGame.StepUntil(delegate { return Game.state == GameState.gamePlay; }, 900));
		Game.run.score.distance = 742f;
		Game.run.score.coins = 120;
		Game.run.AddPowerUp(ePowerupType.magnet);
		mGame.Step(1);
		Game.ChangeState(GameState.conclusion);
		Assert.Contains("Design GA:GamePlay:Performance:Yards:500-999", GA.Events);
		Assert.Contains("Design GA:GamePlay:Items:Coin:100-349", GA.Events);
		Assert.Contains("Design GA:GamePlay:Items:Magnet", GA.Events);
		Press(RunUI.GetGameHud().Find("Popup Continue/ButtonAdvert"));
		Game.ChangeState(GameState.menu);
		Assert.Contains("PostInterstitialMessage continue 1", PGSDK.Sent);
		PGNotifyJoinTeam.SendCurrentTeamToPG();
		Assert.Contains("NotifyJoinTeam " + Customize.jerseys[Game.profile.GetTeam().ToString()]["team"], PGSDK.Sent);
	}
}
