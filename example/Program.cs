using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

/// <summary>
/// Starts the game: registers its levels and prefabs, loads the loader scene, then steps frames at 60 per second
/// until the game quits or standard input ends, and lets the scripts save on the way out. The screen is not drawn;
/// the loading bar is shown as a line each time it moves, and during a run a line each second where the runner is.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		GameStart.flags = args;
		GameStart.Register();
		GameStart.Boot();
		UISlider bar = GameObject.Find("Level Loading Progress Bar").GetComponent<UISlider>();
		float shown = bar.sliderValue;
		Stopwatch clock = Stopwatch.StartNew();
		while (!Engine.quitRequested && !Input.endOfInput)
		{
			Engine.Step();
			if (bar.sliderValue != shown)
			{
				shown = bar.sliderValue;
				Console.WriteLine("[loading] " + Math.Round(shown * 100f) + "%");
			}
			if (Game.state == GameState.gamePlay && Engine.frameCount % 60 == 0)
			{
				Vector3 at = Game.player.transform.localPosition;
				Console.WriteLine("[run] " + Game.run.HUDElements["yards"] + " yards, " + Game.run.score.coins + " coins, score "
					+ Game.run.score.GetScore() + ", x " + at.x.ToString("0.0") + ", y " + at.y.ToString("0.00")
					+ ", speed " + Game.run.mSpeed.ToString("0.00") + ", tiles laid " + Game.track.GetNumTilesPlaced());
			}
			long ahead = Engine.frameCount * 1000L / 60L - clock.ElapsedMilliseconds;
			if (ahead > 0)
			{
				Thread.Sleep((int)ahead);
			}
		}
		Engine.Quit();
	}
}
