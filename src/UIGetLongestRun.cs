/*
 * Shows the profile's longest run in yards on a scoreboard label on each Game.StatUpdateEvent, and
 * unsubscribes when destroyed.
 */
using UnityEngine;

public class UIGetLongestRun : MonoBehaviour {

	public int Yards;
	public UIScoreboardLabel ScoreBoardLabel;
	
	// Use this for initialization
	void Start () {
		Game.StatUpdateEvent += UpdateStat;
	}
	
	public void UpdateStat()
	{
		Yards = Game.profile.GetLongestRun();
		ScoreBoardLabel.SetNumber(Yards);
	}
	
	void OnDestroy()
	{
		Game.StatUpdateEvent -= UpdateStat;
	}
}
