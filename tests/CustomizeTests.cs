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

	internal static void Press(Transform button)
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

	// The practice button slides the practice popup in and the render, found by its path, away.
	[Fact]
	public void PracticeButtonSlidesThePracticePopupInAndTheRenderAway()
	{
		Transform screen = RunUI.GetGameHud().Find("Panel Player");
		UIPlayerGetJerseyPopupButton practice = screen.Find("GetJerseyPopup/ButtonPractice").GetComponent<UIPlayerGetJerseyPopupButton>();
		practice.ContinueWithPracticeJerseyPopup = new GameObject("PracticePopup");
		Animation popup = practice.ContinueWithPracticeJerseyPopup.AddComponent<Animation>();
		popup.AddClip(new AnimationClip { name = "Slide Down", length = 0.5f }, "Slide Down");
		GameObject render = new GameObject("Render");
		render.transform.parent = screen;
		render.AddComponent<Animation>();
		render.AddComponent<ActiveAnimation>();
		practice.PlayerRenderSpritePath = "Panel Player/Render";
		Press(practice.transform);
		mGame.Step(1);
		Assert.True(popup["Slide Down"].enabled);
		Assert.Equal(-1f, render.GetComponent<Animation>()["Character Slide Right"].speed);
		Object.Destroy(popup.gameObject);
		Object.Destroy(render);
		practice.ContinueWithPracticeJerseyPopup = practice.PlayerRenderSprite = null;
		practice.PlayerRenderSpritePath = null;
	}
}

// Job 18: the name and number typed on the player screen are kept when it is left, the name once the server stand-in
// takes it as a jersey name.
[Collection("Game")]
public class PlayerNameTests : ServerTest
{
	public PlayerNameTests(GameFixture game) : base(game)
	{
	}

	// Types in the player screen's fields, leaves it and waits for the answer to the name check.
	void TypeAndLeave(string name, string number)
	{
		Transform screen = RunUI.GetGameHud().Find("Panel Player");
		CustomizeTests.Press(RunUI.GetGameHud().Find("_Panel Main/ButtonPlayer"));
		mGame.Step(1);
		CustomizeTests.Press(screen.Find("InputName"));
		screen.Find("InputName").GetComponent<UIInput>().text = name;
		CustomizeTests.Press(screen.Find("InputNumber"));
		screen.Find("InputNumber").GetComponent<UIInput>().text = number;
		mGame.Step(1);
		CustomizeTests.Press(screen.Find("ButtonBack"));
		Assert.True(mGame.StepUntil(delegate { return UIMessageDialog.IsShowing(MessageDialogType.BadPlayerName); }, 600));
		UIMessageDialog.Hide(MessageDialogType.BadPlayerName);
	}

	// An empty name is refused with the server's reason and the stored one stays; a new one is taken and saved with
	// the number.
	[Fact]
	public void TypedNameAndNumberAreKeptOnceTheServerTakesTheName()
	{
		mGame.Online();
		Game.profile.SetSolleviaPlayerId(7);
		string stored = Game.profile.GetPlayerName();
		int from = mGame.Log.Length;
		TypeAndLeave("", "12");
		Assert.Contains("Message dialog: The name cannot be empty.", mGame.Log.Substring(from));
		Assert.Equal(stored, Game.profile.GetPlayerName());

		from = mGame.Log.Length;
		TypeAndLeave("ACE", "12");
		Assert.Contains("[server] setJerseyName", mGame.Log.Substring(from));
		Assert.Contains("Message dialog: Player name change success!", mGame.Log.Substring(from));
		SaveData.Save();
		UniState.Flush();
		SaveData.Load();
		Assert.Equal("ACE", Game.profile.GetPlayerName());
		Assert.Equal(12, Game.profile.GetPlayerNumber());
	}
}
