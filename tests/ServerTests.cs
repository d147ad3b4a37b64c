using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 16, 17 and 18 against the server stand-in, started for each test on the port the game's HTTPS_PROXY names.
[Collection("Game")]
public class ServerTests : ServerTest
{
	public ServerTests(GameFixture game) : base(game)
	{
	}

	void SendScore(int playerId, int teamId, int score)
	{
		bool sent = false;
		BestHighScoreRPC rpc = new BestHighScoreRPC(playerId, teamId, score, false, delegate(Hashtable reply) { sent = true; });
		rpc.Init();
		Assert.True(mGame.StepUntil(delegate { rpc.Update(); return sent; }, 600));
	}

	static string Text(string path)
	{
		return RunUI.GetGameHud().Find(path).GetComponent<UILabel>().text;
	}

	// Job 18: a player id and gamer tag are stored, the clock offset (the server runs 100 s behind) is set and the
	// session is logged with the new id.
	[Fact]
	public void PlayerIsRegisteredClockOffsetSetAndSessionLogged()
	{
		mGame.Online();
		mServer.UtcNow = delegate { return DateTime.UtcNow.AddSeconds(-100); };
		Game game = Game.gOperator.GetComponent<Game>();
		Game.profile.SetSolleviaPlayerId(0);
		game.initiateSolleviaPlayerRegistration();
		game.restartGmtServerRequest();
		Assert.True(mGame.StepUntil(delegate { return mServer.Sessions.Exists(s => s["playerId"] == "1"); }, 5000));
		Assert.Equal(1, Game.profile.GetSolleviaPlayerId());
		Assert.Equal("Player1", Game.profile.GetAccountName());
		Assert.InRange(Game.profile.GetClientServerGmtTimeOffset(), 99, 101);
	}

	// Job 16: yesterday this player ran 640 and a teammate 900 (both on yesterday's board), so the menu shows rank 2;
	// today team 5 leads team 2 (team 0, the players of no team, is no team and not ranked), so the team's rank is 2,
	// with the countdown to the server's midnight.
	[Fact]
	public void MenuShowsYesterdaysBestAndTheTeamRank()
	{
		mGame.Online();
		Game.profile.SetSolleviaPlayerId(7);
		Game.profile.SetTeam(2);
		mServer.UtcNow = delegate { return DateTime.UtcNow.AddDays(-1); };
		SendScore(7, 2, 640);
		SendScore(8, 2, 900);
		mServer.UtcNow = delegate { return DateTime.UtcNow; };
		SendScore(8, 2, 300);
		SendScore(9, 5, 500);
		SendScore(10, 0, 1000);
		Hashtable boards = null;
		PersonalLeaderboardRPC board = new PersonalLeaderboardRPC(7, 2, 10, delegate(Hashtable reply) { boards = reply; });
		board.Init();
		Assert.True(mGame.StepUntil(delegate { board.Update(); return boards != null; }, 600));
		Assert.Equal(2, ((ArrayList)((Hashtable)boards["yesterday"])["scores"]).Count);
		Assert.Equal(640.0, ((Hashtable)((Hashtable)boards["yesterday"])["playerInfo"])["score"]);

		// The game started offline: its first request for yesterday's result never got a reply and stays pending
		// (it is not retried), and an earlier test may have shown the once-a-day dialog.
		typeof(RunUI).GetField("mBestScoreRPC", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Game.ui, null);
		typeof(RunUI).GetField("mLastDisplayedYesterdaysResultTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Game.ui, new DateTime());
		Game.profile.SetCurrentEndOfDayTimestamp(DateTime.UtcNow.AddSeconds(-1));
		Game.ui.HandlePanelTransition(Panels.Main, Panels.Main);
		Assert.True(mGame.StepUntil(delegate { return UIMessageDialog.IsShowing(MessageDialogType.ContributionSubmission); }, 600));
		Assert.Equal("Yesterdays run of 640 ranked you #2 for team " + Customize.GetFullTeamName(2) + "!", Text("Panel MessageDialog/BodyLabel"));
		UIMessageDialog.Hide(MessageDialogType.ContributionSubmission);

		Game.mCurrentTeamRankFinder.ResetTimer();
		Assert.True(mGame.StepUntil(delegate { return !Game.mCurrentTeamRankFinder.IsRPCPending(); }, 600));
		Assert.Equal("#2", Text("_Panel Main/ScoreGroup/PlayerNumberLabel"));
		int offset = Game.profile.GetClientServerGmtTimeOffset();
		Assert.Equal(DateTime.UtcNow.AddSeconds(-offset).Date.AddDays(1).AddSeconds(offset), Game.profile.GetCurrentEndOfDayTimestamp());
		mGame.Step(60);
		Assert.NotEqual("Updating", Text("_Panel Main/ScoreGroup/TimeLeftLabel"));
	}

	// Job 17: 1000 coins go to the team, the server counts them for the team (its only points today: rank 1), and
	// the button stays off for the 2 h wait.
	[Fact]
	public void ContributionIsRecordedAndTheWaitShows()
	{
		mGame.Online();
		Transform group = RunUI.GetGameHud().Find("Panel Stats/TeamContribution");
		UIButton button = group.Find("ButtonContribute").GetComponent<UIButton>();
		Game.profile.SetSolleviaPlayerId(3);
		Game.profile.SetTeam(4);
		Game.profile.SetCoins(1500);
		Game.profile.SetLastTeamContributionTime(DateTime.Now.AddHours(-3));
		mGame.Step(1);
		Assert.True(button.isEnabled);

		int from = mGame.Log.Length;
		button.gameObject.SendMessage("OnPress", true);
		Assert.Equal(500, Game.profile.GetCoins());
		Assert.True(mGame.StepUntil(delegate { return mGame.Log.IndexOf("[server] setTeamContribution", from) > 0; }, 600));
		Game.mCurrentTeamRankFinder.ResetTimer();
		Assert.True(mGame.StepUntil(delegate { return !Game.mCurrentTeamRankFinder.IsRPCPending(); }, 600));
		Assert.Equal(1, Game.profile.GetCurrentTeamRank());
		Assert.False(button.isEnabled);
		Assert.Equal(1, group.Find("Timer/Hours").GetComponent<UIScoreboardLabel>().Number);
		Assert.Equal(59, group.Find("Timer/Minutes").GetComponent<UIScoreboardLabel>().Number);
	}

	// Offline: registration keeps retrying without a crash and succeeds once the server answers again; a
	// contribution is refused with its message and costs nothing.
	[Fact]
	public void OfflineTheCallersRetryOrExplain()
	{
		mServer.Stop();
		Game game = Game.gOperator.GetComponent<Game>();
		Game.profile.SetSolleviaPlayerId(0);
		game.initiateSolleviaPlayerRegistration();
		int from = mGame.Log.Length;
		Assert.True(mGame.StepUntil(delegate { return !Reachability.IsConnected() && mGame.Log.IndexOf("SolleviaPlayerId: Initiating subsequent request", from) > 0; }, 1200));
		Game.profile.SetTeam(4);
		Game.profile.SetCoins(1500);
		Game.profile.SetLastTeamContributionTime(DateTime.Now.AddHours(-3));
		RunUI.GetGameHud().Find("Panel Stats/TeamContribution/ButtonContribute").gameObject.SendMessage("OnPress", true);
		Assert.True(UIMessageDialog.IsShowing(MessageDialogType.IGMPurchase));
		UIMessageDialog.Hide(MessageDialogType.IGMPurchase);
		Assert.Equal(1500, Game.profile.GetCoins());
		Assert.Equal(0, Game.profile.GetSolleviaPlayerId());
		Assert.DoesNotContain("Exception:", mGame.Log.Substring(from));

		mServer.Start(GameFixture.ServerPort);
		Assert.True(mGame.StepUntil(delegate { return Game.profile.GetSolleviaPlayerId() != 0; }, 1200));
	}
}
