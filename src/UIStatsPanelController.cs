/*
 * Switches between the stats, leaderboard and team-picking screens. Each public method shows one
 * screen and hides the other two through ShowScreen, which plays a "Slide Left" animation forward
 * or in reverse. Three private flags track which screens are out, so a screen is only animated
 * when its state changes.
 */
using UnityEngine;

public class UIStatsPanelController : MonoBehaviour
{
	public GameObject StatsScreen;
	public GameObject LeaderboardScreen;
	public GameObject PickTeamScreen;
	
    public UILabel TeamNameLabel;
    public UISprite TeamSpriteIcon;

	public GameObject LeaderboardPanel;

    public int TeamNumber = 1;

	private bool mStatsScreenShowing;
	private bool mLeaderboardScreenShowing;
	private bool mPickTeamScreenShowing;

	public void ShowStatsScreen()
	{
		ShowScreen(StatsScreen, true, ref mStatsScreenShowing);
		ShowScreen(LeaderboardScreen, false, ref mLeaderboardScreenShowing);
		ShowScreen(PickTeamScreen, false, ref mPickTeamScreenShowing);
	}

	public void ShowLeaderboardScreen()
	{
        UILeaderboard leaderboard = LeaderboardPanel.GetComponent<UILeaderboard>();
        // Team label and icon follow the personal leaderboard's team; the team leaderboard keeps
        // the last values.
        if (leaderboard.GetLeaderboardType() == UILeaderboard.LeaderboardType.Personal)
        {
            TeamNumber = leaderboard.GetTeam();

			TeamNameLabel.text = Customize.GetTeamLabel(TeamNumber);
			// The icon sprite name is "Team_" plus the jersey table's icon column for that team,
			// keyed by the team number as a string.
			TeamSpriteIcon.spriteName = "Team_" + (Customize.jerseys[TeamNumber.ToString()]["icon"]);
		}

		ShowScreen(StatsScreen, false, ref mStatsScreenShowing);
		ShowScreen(LeaderboardScreen, true, ref mLeaderboardScreenShowing);
		ShowScreen(PickTeamScreen, false, ref mPickTeamScreenShowing);
	}
	
	public void ShowPickTeamScreen()
	{
		ShowScreen(StatsScreen, false, ref mStatsScreenShowing);
		ShowScreen(LeaderboardScreen, false, ref mLeaderboardScreenShowing);
		ShowScreen(PickTeamScreen, true, ref mPickTeamScreenShowing);
	}

	
	private void ShowScreen(GameObject screen, bool show, ref bool alreadyShowing)
	{
		// Showing a screen that is already shown, or hiding a hidden one, does nothing. The flags
		// start false, so every screen is treated as hidden until it is first shown.
		if(show && !alreadyShowing)
		{
			alreadyShowing=true;
			Animation anim = screen.GetComponent<Animation>();
			ActiveAnimation.Play (anim, "Slide Left", AnimationOrTween.Direction.Forward);
		}
		else if(!show)
		{
			if(alreadyShowing)
			{
				alreadyShowing=false;
				Animation anim = screen.GetComponent<Animation>();
				ActiveAnimation.Play (anim, "Slide Left", AnimationOrTween.Direction.Reverse);
			}	
		}
	}
}//class
