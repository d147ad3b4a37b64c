using UnityEngine;

/// <summary>
/// A part of the cover that RunUI moves over the stats panel's leaderboard tabs while offline
/// (BlockLeaderboardButtons): a press on it goes to RunUI.OnWifiBlockerPressed, for the team
/// tab when isTeams.
/// </summary>
public class UIWifiBlocker : MonoBehaviour
{
	public bool isTeams;

	void OnPress(bool isPressed)
	{
		RunUI.OnWifiBlockerPressed(isPressed, isTeams);
	}
}
