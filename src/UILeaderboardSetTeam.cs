/*
 * On press down, a positive Team makes the leaderboard switch to that team and re-request the
 * personal board; the stats panel then shows the leaderboard screen either way.
 */
using UnityEngine;

public class UILeaderboardSetTeam : MonoBehaviour
{
    public UIStatsPanelController StatsPanelController;

    public UILeaderboard Leaderboard;

    public int Team;

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            if (Leaderboard != null && Team > 0)
            {
                Leaderboard.SetTeam(Team);

                Leaderboard.PopulatePersonalLeaderboard();
            }

            if (StatsPanelController != null)
            {
                StatsPanelController.ShowLeaderboardScreen();
            }
        }
    }
}
