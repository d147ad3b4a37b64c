/// <summary>
/// Declares a no-argument void callback type and the game states, numbered 0 to 6.
/// </summary>
public delegate void StateChangeHandler();
public enum GameState {
	loading = 0,
	menu = 1,
    conclusion = 2,
    gameIntro = 3,
    gamePlay = 4,
	paused = 5,
    tutorialConclusion = 6
}
