using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 2 and 3: Return in the menu starts a run, the intro hands over to play, the keys steer the runner, the track
// lays tiles ahead and takes passed ones back, a crate is slid through, a wall ends the run and its stats are saved.
// Every run meets the same middle lane (example/DaveRun.cs): the first tile holds coins and a letter, each next one a
// crate 20 in and a wall 45 in, so the first crate stands at about z 74 and the wall at about z 99.
[Collection("Game")]
public class RunTests
{
	readonly GameFixture mGame;

	public RunTests(GameFixture game)
	{
		mGame = game;
	}

	static float Z
	{
		get { return Game.player.transform.localPosition.z; }
	}

	// Runs on until the run ends, then back to the menu as the end of a run goes.
	void EndRun()
	{
		Assert.True(mGame.StepUntil(delegate { return Game.state == GameState.conclusion; }, 1200));
		Game.ChangeState(GameState.menu);
	}

	[Fact]
	public void ReturnStartsARunThatTheKeysSteer()
	{
		mGame.StartRun();
		Assert.Contains("Game state: menu -> gameIntro", mGame.Log);
		Assert.Contains("Game state: gameIntro -> gamePlay", mGame.Log);
		Transform runner = Game.player.transform;
		Input.Press(KeyCode.LeftArrow);
		mGame.Step(30);
		float speed = Game.run.mSpeed;
		Assert.True(runner.localPosition.x < -2.5f);
		Input.Press(KeyCode.RightArrow);
		mGame.Step(30);
		Assert.True(Mathf.Abs(runner.localPosition.x) < 0.3f);
		Input.Press(KeyCode.DownArrow);
		mGame.Step(2);
		Assert.True(Game.run.IsSliding());

		// Over the crate, the tiles laid end to end, and past the first tile, which goes back to the pool.
		Assert.True(mGame.StepUntil(delegate { return Z > 67.8f; }, 600));
		Assert.InRange(TrackManager.activeTiles[2].transform.position.z - TrackManager.activeTiles[0].transform.position.z, 99.99f, 100.01f);
		Input.Press(KeyCode.Space);
		mGame.Step(20);
		Assert.True(runner.localPosition.y > 1.5f);
		GameObject first = TrackManager.tiles[0];
		Assert.True(mGame.StepUntil(delegate { return !TrackManager.activeTiles.Contains(first); }, 300));
		Assert.False(first.activeSelf);
		Assert.True(Game.track.GetNumTilesPlaced() >= 2);
		Assert.Equal(GameState.gamePlay, Game.state);
		Assert.True(Game.run.mSpeed > speed);
		Assert.Equal((int)Z, Game.run.HUDElements["yards"]);
		EndRun();
	}

	[Fact]
	public void SlidingBreaksACrateAndAWallEndsTheRun()
	{
		int yardsBefore = SaveData.GetInt(PlayerProfile.eSaveDataKey.TotalYards.ToString());
		mGame.StartRun();
		Assert.True(mGame.StepUntil(delegate { return Z > 69.5f; }, 900));
		GameObject crate = Game.track.GetCurrentTile().transform.Find("crate").gameObject;
		Input.Press(KeyCode.DownArrow);
		Assert.True(mGame.StepUntil(delegate { return Z > 76f; }, 60));
		Assert.False(crate.activeSelf);
		Assert.Equal(1, Game.run.score.breakables);

		Assert.True(mGame.StepUntil(delegate { return Game.state == GameState.conclusion; }, 300));
		int logged = mGame.Log.Length;
		int yards = SaveData.GetInt(PlayerProfile.eSaveDataKey.TotalYards.ToString()) - yardsBefore;
		Assert.InRange(yards, 90, 99);
		Assert.True(Game.profile.GetLongestRun() >= yards);
		Assert.True(mGame.StepUntil(delegate { return mGame.Log.IndexOf("MFCrypt: Saving", logged) >= 0; }, 10));
		Game.ChangeState(GameState.menu);
	}

	// Switching lanes into the crate is a hit from the side: the runner stumbles and runs on.
	[Fact]
	public void ASideHitStumblesFirst()
	{
		mGame.StartRun();
		Assert.True(mGame.StepUntil(delegate { return Z > 72.4f; }, 900));
		Input.Press(KeyCode.LeftArrow);
		Assert.True(mGame.StepUntil(delegate { return Game.run.IsStumbling(); }, 30));
		Assert.Equal(GameState.gamePlay, Game.state);
		EndRun();
	}

	// A solid piece of a tile with no obstacle script of its own ends the run as a wall does.
	[Fact]
	public void TerrainWithoutAnObstacleEndsTheRun()
	{
		mGame.StartRun();
		BoxCollider box = new GameObject("terrain").AddComponent<BoxCollider>();
		box.gameObject.layer = 10;
		box.transform.parent = TrackManager.tiles[0].transform;
		box.transform.localPosition = new Vector3(0f, 0f, 25f);
		box.center = new Vector3(0f, 1.5f, 0f);
		box.size = new Vector3(2f, 3f, 1f);
		bool ended = mGame.StepUntil(delegate { return Game.state == GameState.conclusion; }, 200);
		Object.Destroy(box.gameObject);
		Assert.True(ended);
		Game.ChangeState(GameState.menu);
	}

	// A tile laid again is mirrored or not afresh each time, so its side items don't just swap sides every time.
	[Fact]
	public void ATileLaidAgainIsMirroredAtRandom()
	{
		Tile tile = TrackManager.tiles[1].GetComponent<Tile>();
		TrackItem letter = tile.transform.Find("LetterSlot").GetComponent<TrackItem>();
		bool flipped = false, keptAfterFlip = false;
		for (int i = 0; i < 20; i++)
		{
			float x = letter.mStartPos.x;
			tile.Activate();
			keptAfterFlip |= flipped && letter.mStartPos.x == x;
			flipped |= letter.mStartPos.x != x;
		}
		tile.Deactivate();
		Assert.True(keptAfterFlip);
	}

	// With only one tile fit to lay next (the run too slow for the others), no tile on the track is laid again.
	[Fact]
	public void NoTileIsLaidTwice()
	{
		for (int i = 2; i < 7; i++)
			TrackManager.tiles[i].GetComponent<Tile>().minSpeed = 1000f;
		mGame.StartRun();
		bool laid = mGame.StepUntil(delegate { return Game.track.GetNumTilesPlaced() >= 2; }, 600);
		for (int i = 2; i < 7; i++)
			TrackManager.tiles[i].GetComponent<Tile>().minSpeed = 0f;
		Assert.True(laid);
		Assert.Equal(TrackManager.activeTiles.Count, TrackManager.activeTiles.Distinct().Count());
		EndRun();
	}

	// A set change due during a football's flight waits for the landing; the track is laid for the landing all the same.
	[Fact]
	public void TrackIsLaidForTheLandingWhileASetChangeWaits()
	{
		mGame.StartRun();
		TrackManager.tiles[0].transform.Find("PickupSlot/football").GetComponent<Pickup>().CollectPickup();
		Assert.True(mGame.StepUntil(delegate { return Game.run.IsFlying(); }, 120));
		Game.track.tileSetTimer = 0f;
		Assert.True(mGame.StepUntil(delegate { return Game.run.endFlight < 30f; }, 600));
		Assert.NotEmpty(TrackManager.activeTiles);
		EndRun();
	}
}
