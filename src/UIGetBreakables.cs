/*
 * Shows the profile's breakables count on a scoreboard label whenever Game.StatUpdateEvent fires,
 * and unsubscribes on destroy so the static event stops calling it.
 */
using UnityEngine;

public class UIGetBreakables : MonoBehaviour {

	public int Breakables;
	public UIScoreboardLabel ScoreBoardLabel;
	
	// Use this for initialization
	void Start () {
		Game.StatUpdateEvent += UpdateStat;
	}
	
	public void UpdateStat()
	{
		Breakables = Game.profile.GetBreakables();
		ScoreBoardLabel.SetNumber(Breakables);
	}
	
	void OnDestroy()
	{
		Game.StatUpdateEvent -= UpdateStat;
	}
}
