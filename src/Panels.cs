/// <summary>
/// Names UI panels with explicit integer values from 0 to 14, one per panel.
/// </summary>
public enum Panels
{
	Main				= 0,
	HUD					= 1,
	MoreGames			= 2, 
	Promos				= 3, 
	Pause				= 4,
	Player				= 5,
	Quit				= 6,
	Score				= 7,
	Settings			= 8,
	Shop				= 9,
	Spin				= 10,
	Stats				= 11,
	UnPause				= 12,
	WordOfTheDay		= 13,
	Pregame				= 14,
}
