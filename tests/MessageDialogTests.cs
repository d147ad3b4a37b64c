using UnityEngine;
using Xunit;

// The message dialog (HUD "Panel MessageDialog"): one dialog on screen at a time, the others waiting in order.
[Collection("Game")]
public class MessageDialogTests
{
	readonly GameFixture mGame;

	public MessageDialogTests(GameFixture game)
	{
		mGame = game;
	}

	static void Press(Transform panel, string button)
	{
		panel.Find(button).gameObject.SendMessage("OnPress", true);
	}

	// IAP's restore message shows while the billing works; RunUI's two-button dialog shows its text and buttons, a
	// message shown twice behind it waits once, with its last text; OKAY closes, then OK; SHOW ME opens the stats.
	[Fact]
	public void DialogsShowInTurnAndTheirButtonsAct()
	{
		Transform panel = RunUI.GetGameHud().Find("Panel MessageDialog");
		IAP.RestoreTransactions();
		Assert.Contains("Message dialog: Restoring purchases...", mGame.Log);
		UIMessageDialog.Hide(MessageDialogType.IAPRestoreInProgress);

		Game.ui.ShowBestResultsDialog("120", "3", "1");
		UIMessageDialog.Show(MessageDialogType.BadPlayerName, "Could not contact the server!", true);
		UIMessageDialog.Show(MessageDialogType.BadPlayerName, "Player name change success!", true);
		Assert.True(panel.gameObject.activeSelf);
		Assert.Equal("Yesterdays run of 120 ranked you #3 for team Harbor Hawks!", panel.Find("BodyLabel").GetComponent<UILabel>().text);
		Assert.Equal("SHOW ME", panel.Find("ButtonYes/Label").GetComponent<UILabel>().text);
		Assert.Equal("OKAY", panel.Find("ButtonNo/Label").GetComponent<UILabel>().text);

		Press(panel, "ButtonNo");
		Assert.False(UIMessageDialog.IsShowing(MessageDialogType.ContributionSubmission));
		Assert.Equal("Player name change success!", panel.Find("BodyLabel").GetComponent<UILabel>().text);
		Assert.False(panel.Find("ButtonNo").gameObject.activeSelf);
		Press(panel, "ButtonYes");
		Assert.False(panel.gameObject.activeSelf);

		Game.ui.ShowBestResultsDialog("120", "3", "1");
		Press(panel, "ButtonYes");
		Assert.False(panel.gameObject.activeSelf);
		Assert.True(RunUI.GetGameHud().Find("Panel Stats/StatsScreen").gameObject.activeSelf);
		Game.ui.HandlePanelTransition(Panels.Stats, Panels.Main);
	}
}
