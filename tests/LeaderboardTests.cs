using System.Collections;
using UnityEngine;
using Xunit;

// Jobs 9 and 15: the results tally after a run, and the stats panel's boards, against the server stand-in started for
// each test on the port the game's HTTPS_PROXY names (job 16 is ServerTests').
[Collection("Game")]
public class LeaderboardTests : ServerTest
{
	public LeaderboardTests(GameFixture game) : base(game)
	{
	}

	static Transform Hud(string path)
	{
		return RunUI.GetGameHud().Find(path);
	}

	static void Press(string path)
	{
		Hud(path).gameObject.SendMessage("OnPress", true);
	}

	// The rows on screen, each "name score;". The board hides its rows while a request is out.
	UILeaderboard Board()
	{
		UILeaderboard board = Hud("Panel Stats/LeaderboardScreen/LeaderboardPanel/Grid").GetComponent<UILeaderboard>();
		Assert.True(mGame.StepUntil(delegate { return board.gameObject.activeSelf; }, 1200));
		return board;
	}

	static string Rows(UILeaderboard board)
	{
		string rows = "";
		foreach (Transform row in board.transform)
		{
			UILeaderboardItem item = row.GetComponent<UILeaderboardItem>();
			if (item.NameLabel.activeSelf)
			{
				rows += item.NameLabel.GetComponent<UILabel>().text + " " + item.ScoreScoreboardLabel.GetComponent<UIScoreboardLabel>().Number + ";";
			}
		}
		return rows;
	}

	void SendScore(int playerId, int teamId, int score)
	{
		bool sent = false;
		BestHighScoreRPC rpc = new BestHighScoreRPC(playerId, teamId, score, false, delegate(Hashtable reply) { sent = true; });
		rpc.Init();
		Assert.True(mGame.StepUntil(delegate { rpc.Update(); return sent; }, 600));
	}

	// Job 9: the end button leaves a run for the results; coins count up and are credited as they count, then yards,
	// once; the score is sent and the day's best read back; home updates the bests on the stats screen.
	[Fact]
	public void TheTallyCountsTheRunUpAndCreditsItsCoins()
	{
		mGame.Online();
		Game.profile.SetSolleviaPlayerId(21);
		Game.profile.SetTeam(3);
		Game.profile.SetCoins(100);
		Game.profile.SetLongestRun(0);
		mGame.StartRun();
		Assert.True(mGame.StepUntil(delegate { return Game.state == GameState.conclusion; }, 1500));
		int coins = Game.run.HUDElements["coins"];
		int yards = Game.run.HUDElements["yards"];
		int from = mGame.Log.Length;

		Press("Popup Continue/EndButton");
		UIScoreCounter tally = Hud("Panel Score").GetComponent<UIScoreCounter>();
		mGame.Step(2);
		Assert.InRange(tally.CoinCount, 1, coins - 1);
		Assert.Equal(100 + tally.CoinCount, Game.profile.GetCoins());
		Assert.True(mGame.StepUntil(delegate { return !tally.StartTally && tally.mBestScoreRpc == null; }, 1200));
		Assert.Equal(coins, tally.CoinsCounter.Number);
		Assert.Equal(yards, tally.YardsCounter.Number);
		Assert.Equal(coins + yards, tally.ScoreCounter.Number);
		Assert.Equal(100 + coins, Game.profile.GetCoins());
		Assert.True(mGame.Log.IndexOf("[server] getBestScore", mGame.Log.IndexOf("[server] setHighScore", from)) > 0);
		Assert.StartsWith("Your best score today for " + Customize.GetFullTeamName(3) + " is: " + (coins + yards), tally.RunOfTheDayLabel.text);

		// The crash popup has left the screen: a touch no longer reaches its end button to pay the run again.
		Input.Enter("tap EndButton");
		mGame.Step(2);
		Assert.Contains("[tap] nothing to touch named EndButton", mGame.Log.Substring(from));
		Assert.Equal(100 + coins, Game.profile.GetCoins());
		Press("Panel Score/ButtonHome");
		Assert.Equal(GameState.menu, Game.state);
		Assert.Equal(yards, Hud("Panel Stats/StatsScreen/LongestRun").GetComponent<UIGetLongestRun>().Yards);
	}

	// Job 15: the stats button shows the player's team's board of today, best first; a team picked shows its board
	// and its name on the teams button; the team tab shows the day's team totals, the leader first.
	[Fact]
	public void BoardsListTheScoresAndTeamTotals()
	{
		mGame.Online();
		Game.profile.SetSolleviaPlayerId(31);
		Game.profile.SetTeam(4);
		Game.profile.SetAccountName("Player31");
		SendScore(31, 4, 300);
		SendScore(32, 4, 700);
		SendScore(33, 5, 200);
		Board();
		Press("_Panel Main/LowerButtonContainer/ButtonStats");
		Assert.Equal("Player32 700;Player31 300;", Rows(Board()));

		Press("Panel Stats/PickTeamScreen/ButtonTeam5");
		Assert.Equal("Player33 200;", Rows(Board()));
		Assert.Equal(Customize.GetTeamLabel(5), Hud("Panel Stats/LeaderboardScreen/TeamsButton/TeamNameLabel").GetComponent<UILabel>().text);

		Press("Panel Stats/LowerButtonAnchor/StatsRadioButtons/TeamRankTab");
		Assert.StartsWith("River Otters 1000;Canyon Bison 200;Harbor Hawks 0;", Rows(Board()));
		Game.ui.HandlePanelTransition(Panels.Stats, Panels.Main);

		// A day's result in the reply's documented array form reads as a day with no board.
		Hashtable days = new PersonalLeaderboardRPC(31, 4, 10, null).CustomProcessing("[{\"PCgetHighScores\":{\"result\":[\"1\",\"2\"]}},{\"PCgetHighScores\":{\"result\":[]}}]");
		Assert.Empty((Hashtable)days["today"]);
		// A row made without a score counter still shows its rank.
		UILeaderboardItem row = new GameObject("Row").AddComponent<UILeaderboardItem>();
		row.RankNumberLabel = row.gameObject.AddComponent<UILabel>().gameObject;
		row.Set(new LeaderboardEntry { Rank = 7 }, UILeaderboardItem.ItemType.Normal, UILeaderboard.LeaderboardType.Personal);
		Assert.Equal("#7", row.GetComponent<UILabel>().text);
		Object.Destroy(row.gameObject);
	}

	// Offline the tabs are covered and a touch explains why; a team board asked for meanwhile is asked again until
	// the server answers, after 0.3 s instead of 7 without throttling (--removeLeaderboardThrottling).
	[Fact]
	public void OfflineTheTabsAreCoveredAndTheTeamBoardRetries()
	{
		mServer.Stop();
		Game.mCurrentTeamRankFinder.ResetTimer();
		Assert.True(mGame.StepUntil(delegate { return !Reachability.IsConnected(); }, 1200));
		Game.ui.HandlePanelTransition(Panels.Main, Panels.Stats);
		Assert.Equal(Vector3.zero, Hud("Panel Stats/LowerButtonAnchor/StatsRadioButtons/ButtonBlocker").localPosition);
		Press("Panel Stats/LowerButtonAnchor/StatsRadioButtons/ButtonBlocker/TeamRankBlocker");
		Assert.True(UIMessageDialog.IsShowing(MessageDialogType.LeaderboardConnection));
		UIMessageDialog.Hide(MessageDialogType.LeaderboardConnection);

		Game.LeaderboardThrottling = false;
		int from = mGame.Log.Length;
		Hud("Panel Stats/LeaderboardScreen/LeaderboardPanel/Grid").GetComponent<UILeaderboard>().PopulateTeamLeaderboard();
		mGame.Step(60);
		int resent = mGame.Log.Substring(from).Split("Resubmitting TeamLeaderboard").Length;
		Assert.True(resent > 2);
		// Throttled again from the next resend on, the board is asked for once the server has the score.
		Game.LeaderboardThrottling = true;
		Assert.True(mGame.StepUntil(delegate { return mGame.Log.Substring(from).Split("Resubmitting TeamLeaderboard").Length > resent; }, 60));
		mGame.Step(60);
		mServer.Start(GameFixture.ServerPort);
		SendScore(41, 2, 50);
		Assert.StartsWith("Prairie Foxes 50;", Rows(Board()));
		Game.ui.HandlePanelTransition(Panels.Stats, Panels.Main);
	}
}
