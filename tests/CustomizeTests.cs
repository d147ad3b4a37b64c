using UnityEngine;
using Xunit;

// Job 14 on the player screen (HUD "Panel Player"), pressed the way NGUI presses: a model wears its jersey's material
// and the skin material.
[Collection("Game")]
public class CustomizeTests
{
	readonly GameFixture mGame;

	public CustomizeTests(GameFixture game)
	{
		mGame = game;
	}

	static void Press(Transform button)
	{
		button.gameObject.SendMessage("OnPress", true);
	}

	static string Text(Transform screen, string path)
	{
		return screen.Find(path).GetComponent<UILabel>().text;
	}

	// The grid lists the teams; a team is previewed and joined, its unowned jersey offered for sale (the billing
	// answers unpaid: nothing is granted) and, once bought, equipped; a skin colour is set; after a save and a new
	// load the runner wears them again.
	[Fact]
	public void TeamIsListedPreviewedJoinedBoughtEquippedAndColoured()
	{
		Transform hud = RunUI.GetGameHud();
		Transform screen = hud.Find("Panel Player");
		Renderer runner = Game.run.runner.renderer;
		Press(hud.Find("_Panel Main/ButtonPlayer"));
		Transform grid = screen.Find("TeamGrid");
		Assert.Equal(6, grid.childCount);

		Press(grid.GetChild(4));
		Assert.Equal("Jersey_Otters", screen.Find("ContinuePlayerMesh").renderer.materials[0].name);
		Assert.Equal("Team_Otters", screen.Find("PreviewTeamLogo").GetComponent<UISprite>().spriteName);
		Assert.Equal("BUY", Text(screen, "ButtonPurchase/Label"));

		Press(screen.Find("ButtonSetTeam"));
		Assert.Equal(4, Game.profile.GetTeam());
		Assert.Equal("Team_Otters", screen.Find("TeamLogo").GetComponent<UISprite>().spriteName);
		Assert.Equal("Otters", Text(hud, "_Panel Main/ButtonPlayer/Label"));
		Assert.True(screen.Find("GetJerseyPopup").GetComponent<Animation>()["Slide Down"].enabled);

		Press(screen.Find("ButtonPurchase"));
		Assert.Contains("Initiating purchase for jersey product: run.jersey_otters", mGame.Log);
		Assert.False(Game.profile.JerseyIsOwned(4));
		UIMessageDialog.Hide(MessageDialogType.IAPConnection); // offline, the purchase asked for a connection
		Unibiller.CompletePurchaseForTest("run.jersey_otters");
		Assert.Equal("EQUIP", Text(screen, "ButtonPurchase/Label"));
		Press(screen.Find("ButtonPurchase"));
		Assert.Equal("Jersey_Otters", runner.materials[0].name);
		Press(screen.Find("ButtonSkinDark"));
		Assert.Equal(3, PlayerProfile.GetSkinColor());
		Press(screen.Find("ButtonBack"));

		SaveData.Save();
		UniState.Flush();
		Customize.CompositeJersey(0);
		Customize.SetSkinColor(0);
		SaveData.Load();
		Customize.SetSkinColor(PlayerProfile.GetSkinColor());
		Customize.SetJerseyFromPrefs();
		Assert.Equal("Jersey_Otters", runner.materials[0].name);
		Assert.Equal(45 / 255f, runner.materials[1].color.r);
	}
}
