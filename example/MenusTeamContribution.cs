using UnityEngine;

/// <summary>
/// The Menus level's team contribution, in "Panel Stats": the buy button "ButtonContribute" (UIPurchaseTeamContribution
/// with its cost label) and the wait until the next contribution (UITeamContribution: the offer's label and an
/// hours/minutes/seconds board), which keeps the button off while the wait runs.
/// </summary>
public static class MenusTeamContribution
{
	public static void Build(GameObject hud)
	{
		GameObject group = Scene.Obj("TeamContribution", hud.transform.Find("Panel Stats").gameObject);
		UIPurchaseTeamContribution buy = Scene.Add<UIPurchaseTeamContribution>("ButtonContribute", group);
		buy.ButtonLabel = Scene.Label("Label", buy.gameObject);
		UITeamContribution wait = group.AddComponent<UITeamContribution>();
		wait.BuyButton = Scene.Button(buy.gameObject);
		wait.ContributionLabel = Scene.Label("ContributionLabel", group);
		wait.ScoreboardTimer = Scene.Add<UIScoreboardTimer>("Timer", group);
		wait.ScoreboardTimer.HoursScoreboardLabel = Board("Hours", wait.ScoreboardTimer.gameObject);
		wait.ScoreboardTimer.MinutesScoreboardLabel = Board("Minutes", wait.ScoreboardTimer.gameObject);
		wait.ScoreboardTimer.SecondsScoreboardLabel = Board("Seconds", wait.ScoreboardTimer.gameObject);
	}

	static UIScoreboardLabel Board(string name, GameObject parent)
	{
		UIScoreboardLabel board = Scene.Scoreboard(name, parent, 2);
		board.PadZeroes = true;
		return board;
	}
}
