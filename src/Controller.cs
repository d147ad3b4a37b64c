using UnityEngine;

/// <summary>
/// The player's input, the type of Game.controller: the keyboard (arrows or WASD, space, Escape) and the pointer's
/// taps and swipes. In the menu a tap or Return starts a run; during play left and right switch lanes, up or space
/// jumps and down slides (or a swipe the same way); Escape is the back button, and so is P during play and the pause
/// (the back button presses the pause button, then the resume button).
/// </summary>
public class Controller : MonoBehaviour
{
	// A press that moves less than this many pixels before its release is a tap, a longer one a swipe.
	public float swipeDistance = 50f;
	private Vector3 mPressPosition;

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Game.ui.onBackPressed(true);
		}
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			Game.ui.onBackPressed(false);
		}
		if (Input.GetKeyDown(KeyCode.P) && (Game.state == GameState.gamePlay || Game.state == GameState.paused))
		{
			Game.ui.onBackPressed(false);
		}

		bool tap = false;
		Vector3 swipe = Vector3.zero;
		if (Input.GetMouseButtonDown(0))
		{
			mPressPosition = Input.mousePosition;
		}
		if (Input.GetMouseButtonUp(0))
		{
			swipe = Input.mousePosition - mPressPosition;
			tap = swipe.magnitude < swipeDistance;
		}

		if (Game.state == GameState.menu)
		{
			if (tap || Input.GetKeyDown(KeyCode.Return))
			{
				// During the run the back button presses the pause button.
				RunUI.SetNextBackbuttonButton(RunUI.GetGameHud().Find("HUD Main/PauseButton").gameObject);
				Game.ChangeState(GameState.gameIntro);
			}
		}
		else if (Game.state == GameState.gamePlay)
		{
			bool horizontal = !tap && Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y);
			bool vertical = !tap && Mathf.Abs(swipe.y) > Mathf.Abs(swipe.x);
			if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A) || (horizontal && swipe.x < 0))
			{
				Game.run.SwitchLane(-1);
			}
			if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D) || (horizontal && swipe.x > 0))
			{
				Game.run.SwitchLane(1);
			}
			if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.Space) || (vertical && swipe.y > 0))
			{
				Game.run.Jump();
			}
			if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S) || (vertical && swipe.y < 0))
			{
				Game.run.StartSliding();
			}
		}
	}
}
