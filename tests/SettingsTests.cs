using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// Jobs 20 (settings and sound) and 24 (debug options) on the Menus level's "Panel Settings" and the game's debug
// switches.
[Collection("Game")]
public class SettingsTests
{
	readonly GameFixture mGame;

	public SettingsTests(GameFixture game)
	{
		mGame = game;
	}

	static Transform Settings(string name)
	{
		return RunUI.GetGameHud().Find("Panel Settings/" + name);
	}

	// NGUI's order for a tap: press, release, click (the click toggles the checkbox).
	static void Tap(Transform button)
	{
		button.gameObject.SendMessage("OnPress", true);
		button.gameObject.SendMessage("OnPress", false);
		button.gameObject.SendMessage("OnClick");
	}

	// The sound box starts checked with the sound on (UIToggleSound.cs:78 passed the box as "mute"); a tap mutes every
	// sound and the listener and the profile keeps it, so a toggle started again (as after a restart) keeps it off.
	[Fact]
	public void SoundMutesAndStaysOffWhenStartedAgain()
	{
		UICheckbox sound = Settings("ButtonSound").GetComponent<UICheckbox>();
		Assert.True(mGame.StepUntil(delegate { return sound.GetComponent<UIToggleSound>().Started && !Game.run.mButtonMasherTimer.IsActive(); }, 120));
		Assert.True(sound.isChecked);
		Assert.False(Game.menuMusic.audio.mute);
		Tap(sound.transform);
		Assert.False(sound.isChecked);
		Assert.True(Game.menuMusic.audio.mute && Game.announcer.audio.mute && Game.soundLoud.audio.mute);
		Assert.Equal(0f, AudioListener.volume);

		GameObject again = new GameObject("ButtonSound");
		again.AddComponent<UIToggleSound>().checkbox = again.AddComponent<UICheckbox>();
		mGame.Step(1);
		Assert.False(again.GetComponent<UICheckbox>().isChecked);
		Assert.True(Game.menuMusic.audio.mute);
		Object.Destroy(again);

		Assert.True(mGame.StepUntil(delegate { return !Game.run.mButtonMasherTimer.IsActive(); }, 120));
		Tap(sound.transform);
		Assert.True(sound.isChecked);
		Assert.False(Game.menuMusic.audio.mute);
		Assert.Equal(1f, AudioListener.volume);
	}

	// The checkboxes show Info/Settings.csv; a change saved is written to the file and read back from it.
	[Fact]
	public void SettingsAreReadAndWrittenBack()
	{
		mGame.Step(3);
		UICheckbox vibration = Settings("Vibration").GetComponent<UICheckbox>();
		Assert.True(vibration.isChecked);
		Assert.True(Settings("Notifications").GetComponent<UICheckbox>().isChecked);
		string file = Application.dataPath + "/Resources/Info/Settings.csv";
		vibration.isChecked = false;
		Settings("ButtonSave").gameObject.SendMessage("OnClick");
		Assert.Equal("0.0", new CSVTable(File.ReadAllText(file))["Vibration", "value"]);
		Assert.Equal("1.0", new CSVTable(File.ReadAllText(file))["Notifications", "value"]);
		vibration.isChecked = true;
		Settings("ButtonSave").gameObject.SendMessage("OnClick");

		// Started before the store has loaded, a box is left as it is and the sprite still takes the placeholder.
		UIDataStore.Initialized = false;
		GameObject early = new GameObject("Early");
		early.AddComponent<UIReadInfo>();
		early.AddComponent<UICheckbox>().isChecked = true;
		UISprite sprite = early.AddComponent<UISprite>();
		mGame.Step(1);
		UIDataStore.Initialized = true;
		Assert.True(early.GetComponent<UICheckbox>().isChecked);
		Assert.Equal("none", sprite.spriteName);
		Object.Destroy(early);
	}

	// The XML tiles (loadTilesFromXML) replace a pool's tiles, with their pieces where the XML puts them whatever the
	// locale's decimal mark; the free-coins button adds 10000 coins.
	[Fact]
	public void DebugOptionsDoWhatTheyAreNamed()
	{
		GameObject saved = GameObject.Find("tilePool");
		saved.name = "savedTilePool";
		GameObject pool = new GameObject("tilePool");
		GameObject old = new GameObject("old");
		old.transform.parent = pool.transform;
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		Assert.Equal(18, XMLUtility.ReloadTilesFromXML().Count);
		CultureInfo.CurrentCulture = culture;
		mGame.Step(1);
		Assert.Equal(18, pool.transform.childCount);
		Transform tile = pool.transform.Find("GameTile0");
		Assert.Equal(eTileSet.GameTile, tile.GetComponent<Tile>().mTileSet);
		Assert.Equal(8, tile.Find("CoinLine").GetComponent<CoinLine>().numCoins);
		Assert.Equal(new Vector3(0f, 0f, 40f), tile.Find("Hurdle").position);
		Assert.Equal(0, tile.Find("Hurdle").GetComponent<Obstacle>().mLane);
		Assert.Equal(-2.8f, tile.Find("Wall").position.x);
		Object.Destroy(pool);
		saved.name = "tilePool";

		int coins = Game.profile.GetCoins();
		Settings("ButtonFreeCoins").gameObject.SendMessage("OnClick");
		Assert.Equal(coins + 10000, Game.profile.GetCoins());
		Game.profile.SetCoins(coins);
	}
}
