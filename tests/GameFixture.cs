using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine stand-in holds one scene per process, so the tests that need the game share one started game and
// run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}

// The game started the README's way (the example's levels, prefabs and loader), with its save in a fresh folder
// and its server address at a local port where nothing listens unless a test starts the server stand-in there.
// The console is kept in Log; startLog is what it held when the menu came up, tutorialPanel the first launch's
// tutorial panel then.
public class GameFixture
{
	public const int ServerPort = 18642;
	public readonly UISlider progressBar;
	public readonly string startLog;
	public readonly GameObject tutorialPanel;
	readonly StringWriter mLog = new StringWriter();

	public GameFixture()
	{
		string save = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(save);
		Environment.SetEnvironmentVariable("UNISTATE_PATH", save);
		Environment.SetEnvironmentVariable("HTTPS_PROXY", "http://127.0.0.1:" + ServerPort);
		Console.SetOut(TextWriter.Synchronized(mLog));
		GameStart.Register();
		GameStart.Boot();
		progressBar = GameObject.Find("Level Loading Progress Bar").GetComponent<UISlider>();
		Assert.True(StepUntil(delegate { return Game.state == GameState.menu; }, 600), "the menu did not come up");
		startLog = Log;
		tutorialPanel = GameObject.Find("TutorialPanel");
	}

	public string Log
	{
		get { return mLog.ToString(); }
	}

	public void Step(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			Engine.Step();
		}
	}

	// From the menu, with the tutorial done, Return starts a run.
	public void StartRun()
	{
		SaveData.SetInt(PlayerProfile.eSaveDataKey.TutorialCompleted.ToString(), 1);
		Game.tutorial.CheckForTutorial();
		Game.ChangeState(GameState.menu);
		Input.Press(KeyCode.Return);
		Assert.True(StepUntil(delegate { return Game.state == GameState.gamePlay; }, 300));
	}

	// With the server stand-in up: a failed request marks the network unreachable; the rank finder's request tells
	// the game it answers again.
	public void Online()
	{
		Game.mCurrentTeamRankFinder.ResetTimer();
		Assert.True(StepUntil(delegate { return Reachability.IsConnected() && !Game.mCurrentTeamRankFinder.IsRPCPending(); }, 600));
	}

	// Steps until done is true, at most maxFrames frames; it waits a millisecond a frame for replies from the network.
	public bool StepUntil(Func<bool> done, int maxFrames)
	{
		for (int i = 0; i < maxFrames && !done(); i++)
		{
			Engine.Step();
			Thread.Sleep(1);
		}
		return done();
	}
}

// A test class of the shared game that starts the server stand-in on the port the game's HTTPS_PROXY names for each
// test and stops it after.
public abstract class ServerTest : IDisposable
{
	protected readonly GameFixture mGame;
	protected readonly RunServer mServer = new RunServer();

	protected ServerTest(GameFixture game)
	{
		mGame = game;
		mServer.Start(GameFixture.ServerPort);
	}

	public void Dispose()
	{
		mServer.Stop();
	}
}
