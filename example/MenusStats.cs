using UnityEngine;

/// <summary>
/// The Menus level's stats and results panels, under GAMEHUDUI. "Panel Stats" (UIStatsPanelController) slides one of
/// three screens in: "StatsScreen" with the player's bests, "LeaderboardScreen" with the board (UILeaderboard on
/// "LeaderboardPanel/Grid", its rows copies of the prefab "Leaderboard/Item", the player's row, the period arrows and
/// "TeamsButton", which shows the board's team and opens "PickTeamScreen", a button per team), and the tabs under
/// "LowerButtonAnchor/StatsRadioButtons", with the cover ("ButtonBlocker") that RunUI puts over them while offline.
/// The main menu's stats button also shows the player's team's board (OnStatsPanel). "Panel Score" (UIScoreCounter)
/// is the results tally, begun by the continue popup's end button, which leaves the run for it.
/// </summary>
public static class MenusStats
{
	public static void Build(GameObject hud)
	{
		GameObject stats = hud.transform.Find("Panel Stats").gameObject;
		UIStatsPanelController panel = stats.AddComponent<UIStatsPanelController>();
		panel.StatsScreen = Scene.Add<Animation>("StatsScreen", stats).gameObject;
		Scene.Add<UIGetHighScore>("HighScore", panel.StatsScreen).ScoreBoardLabel = Scene.Add<UIScoreboardLabel>("HighScoreLabel", panel.StatsScreen);
		Scene.Add<UIGetLongestRun>("LongestRun", panel.StatsScreen).ScoreBoardLabel = Scene.Add<UIScoreboardLabel>("LongestRunLabel", panel.StatsScreen);
		Scene.Add<UIGetBreakables>("Breakables", panel.StatsScreen).ScoreBoardLabel = Scene.Add<UIScoreboardLabel>("BreakablesLabel", panel.StatsScreen);

		GameObject screen = Scene.Add<Animation>("LeaderboardScreen", stats).gameObject;
		panel.LeaderboardScreen = screen;
		GameObject list = Scene.Panel("LeaderboardPanel", screen);
		list.AddComponent<UIDraggablePanel>();
		UILeaderboard board = Scene.Add<UILeaderboard>("Grid", list);
		UIGrid grid = board.gameObject.AddComponent<UIGrid>();
		grid.arrangement = UIGrid.Arrangement.Vertical;
		grid.cellHeight = 50f;
		panel.LeaderboardPanel = board.gameObject;
		Engine.RegisterPrefab("Leaderboard/Item", delegate { return Item("Item", null).gameObject; });
		board.ItemTemplate = (GameObject)Resources.Load("Leaderboard/Item");
		board.PlayerItem = Item("PlayerItem", screen);
		board.TitleLabel = Scene.Label("TitleLabel", screen);
		board.SubtitleLabel = Scene.Label("SubtitleLabel", screen);
		board.ScrollLeftButton = Button("ButtonLeft", screen, board.gameObject, "ScrollTeamLeft").GetComponent<UIButton>();
		board.ScrollRightButton = Button("ButtonRight", screen, board.gameObject, "ScrollTeamRight").GetComponent<UIButton>();
		board.ProgressWheel = Scene.Add<UIProgressWheel>("ProgressWheel", screen);
		GameObject teams = Button("TeamsButton", screen, stats, "ShowPickTeamScreen");
		panel.TeamNameLabel = Scene.Label("TeamNameLabel", teams);
		panel.TeamSpriteIcon = Scene.Add<UISprite>("TeamIcon", teams);

		panel.PickTeamScreen = Scene.Add<Animation>("PickTeamScreen", stats).gameObject;
		Customize.LoadJerseys();
		for (int team = 1; team < Customize.jerseys.Count; team++)
		{
			UILeaderboardSetTeam pick = Scene.Add<UILeaderboardSetTeam>("ButtonTeam" + team, panel.PickTeamScreen);
			pick.StatsPanelController = panel;
			pick.Leaderboard = board;
			pick.Team = team;
		}

		GameObject tabs = Scene.Obj("StatsRadioButtons", Scene.Obj("LowerButtonAnchor", stats));
		Scene.Send(Tab("StatsTab", tabs), stats, "ShowStatsScreen");
		Scene.Send(Scene.Send(Tab("LeaderboardTab", tabs), board.gameObject, "PopulatePersonalLeaderboard"), stats, "ShowLeaderboardScreen");
		Scene.Send(Scene.Send(Tab("TeamRankTab", tabs), board.gameObject, "PopulateTeamLeaderboard"), stats, "ShowLeaderboardScreen");
		GameObject blocker = Scene.Obj("ButtonBlocker", tabs);
		Scene.Add<UIWifiBlocker>("LeaderboardBlocker", blocker);
		Scene.Add<UIWifiBlocker>("TeamRankBlocker", blocker).isTeams = true;
		Scene.Transition("ButtonBack", stats, Panels.Stats, Panels.Main);
		Scene.Send(hud.transform.Find("_Panel Main/LowerButtonContainer/ButtonStats").gameObject, board.gameObject, "OnStatsPanel");

		UIScoreCounter tally = Results(hud);
		// The end button begins the count, and the back button then skips it.
		GameObject end = Scene.Send(hud.transform.Find("Popup Continue/EndButton").gameObject, tally.gameObject, "BeginTally");
		end.AddComponent<UISetBackbuttonButton>().NextBackbuttonButton = tally.FinishTallyButton;
		StatsConsole console = stats.AddComponent<StatsConsole>();
		console.board = board;
		console.tally = tally;
	}

	// The results panel: coins, yards and their sum count up, the run of the day's line, the button that skips the
	// count and the way home (enabled when the count is done, as is the main menu's start button, the selector).
	static UIScoreCounter Results(GameObject hud)
	{
		UIScoreCounter tally = Scene.Add<UIScoreCounter>("Panel Score", hud);
		tally.gameObject.AddComponent<UIPanel>();
		tally.ScoreGroup = Scene.Obj("ScoreGroup", tally.gameObject);
		tally.CoinsCounter = Scene.Add<UIScoreboardLabel>("CoinsCounter", tally.ScoreGroup);
		tally.YardsCounter = Scene.Add<UIScoreboardLabel>("YardsCounter", tally.ScoreGroup);
		tally.ScoreCounter = Scene.Add<UIScoreboardLabel>("ScoreCounter", tally.ScoreGroup);
		tally.CoinSprite = Scene.Add<UISprite>("CoinSprite", tally.ScoreGroup);
		tally.CoinLabel = Scene.Label("CoinLabel", tally.ScoreGroup);
		tally.BonusGroup = Scene.Obj("BonusGroup", tally.gameObject);
		tally.BonusCoinLabel = Scene.Label("BonusCoinLabel", tally.BonusGroup);
		tally.BonusParticles = new ParticleSystem[0];
		tally.RunOfTheDayLabel = Scene.Label("RunOfTheDayLabel", tally.gameObject);
		tally.FinishTallyButton = Button("ButtonSkip", tally.gameObject, tally.gameObject, "FinishTally");
		tally.HomeButton = Scene.Transition("ButtonHome", tally.gameObject, Panels.Score, Panels.Main);
		tally.HomeButton.AddComponent<UISetBackbuttonButton>();
		tally.Buttons = new UIButton[] { Scene.Button(tally.HomeButton) };
		tally.StartSelector = hud.transform.Find("_Panel Main/StartButtonSelector").GetComponent<UILorreVexButtonSwitch>();
		return tally;
	}

	// A board row: name, rank (a number, or a medal for the first three), team icon and score.
	static UILeaderboardItem Item(string name, GameObject parent)
	{
		UILeaderboardItem item = Scene.Add<UILeaderboardItem>(name, parent);
		item.NameLabel = Scene.Label("NameLabel", item.gameObject).gameObject;
		item.RankNumberLabel = Scene.Label("RankNumberLabel", item.gameObject).gameObject;
		item.RankIconSprite = Scene.Add<UISprite>("RankIconSprite", item.gameObject).gameObject;
		item.TeamIconSprite = Scene.Add<UISprite>("TeamIconSprite", item.gameObject).gameObject;
		item.BackgroundSprite = Scene.Add<UISprite>("BackgroundSprite", item.gameObject).gameObject;
		item.ScoreScoreboardLabel = Scene.Add<UIScoreboardLabel>("ScoreScoreboardLabel", item.gameObject).gameObject;
		item.ScoreTextLabel = Scene.Label("ScoreTextLabel", item.gameObject).gameObject;
		return item;
	}

	static GameObject Tab(string name, GameObject tabs)
	{
		UICheckbox tab = Scene.Add<UICheckbox>(name, tabs);
		tab.radioButtonRoot = tabs.transform;
		return tab.gameObject;
	}

	static GameObject Button(string name, GameObject parent, GameObject receiver, string call)
	{
		return Scene.Send(Scene.Button(Scene.Obj(name, parent)).gameObject, receiver, call);
	}
}

/// <summary>
/// The console's view of these panels (nothing is drawn): a line each time the board on screen changes, and one when
/// a tally has counted up.
/// </summary>
public class StatsConsole : MonoBehaviour
{
	public UILeaderboard board;
	public UIScoreCounter tally;
	string mShown = "";
	bool mTallying;

	void LateUpdate()
	{
		string shown = board.gameObject.activeInHierarchy && !string.IsNullOrEmpty(board.TitleLabel.text) ? Board() : "";
		if (shown != mShown && shown.Length > 0)
		{
			Debug.Log(shown);
		}
		mShown = shown;
		if (mTallying && !tally.StartTally)
		{
			Debug.Log("[results] coins +" + tally.CoinsCounter.Number + ", yards " + tally.YardsCounter.Number + ", score "
				+ tally.ScoreCounter.Number + ", wallet " + Game.profile.GetCoins() + ". " + tally.RunOfTheDayLabel.text);
		}
		mTallying = tally.StartTally;
	}

	string Board()
	{
		string text = "[board] " + board.TitleLabel.text + ", " + board.SubtitleLabel.text + ":";
		foreach (Transform row in board.transform)
		{
			if (row.GetComponent<UILeaderboardItem>().NameLabel.activeSelf)
			{
				text += Row(row.GetComponent<UILeaderboardItem>()) + ";";
			}
		}
		return text + " (you" + Row(board.PlayerItem) + ")";
	}

	static string Row(UILeaderboardItem item)
	{
		string rank = item.RankNumberLabel.activeSelf ? item.RankNumberLabel.GetComponent<UILabel>().text
			: "#" + item.RankIconSprite.GetComponent<UISprite>().spriteName.Substring("ranking_".Length);
		return " " + rank + " " + item.NameLabel.GetComponent<UILabel>().text + " " + item.ScoreScoreboardLabel.GetComponent<UIScoreboardLabel>().Number;
	}
}
