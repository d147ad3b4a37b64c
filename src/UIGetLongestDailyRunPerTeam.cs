/*
 * Declares a yard count and a scoreboard label, and each of its methods has an empty body.
 */
using UnityEngine;

public class UIGetLongestDailyRunPerTeam : MonoBehaviour {

	public int Yards;
	public UIScoreboardLabel ScoreBoardLabel;
	
	void Start () {
	}
	
	public void UpdateStat()
	{
	}
	
	void OnDestroy()
	{
	}
}
