/*
 * Shows the profile's high score on a scoreboard label each time Game.StatUpdateEvent fires, and
 * unsubscribes when destroyed.
 */
using UnityEngine;

public class UIGetHighScore : MonoBehaviour {

	public int Score;
	public UIScoreboardLabel ScoreBoardLabel;
	
	// Use this for initialization
	void Start () {
		Game.StatUpdateEvent += UpdateStat;
	}
	
	public void UpdateStat()
	{
		Score = Game.profile.GetHighScore();
		ScoreBoardLabel.SetNumber(Score);
	}
	
	void OnDestroy()
	{
		Game.StatUpdateEvent -= UpdateStat;
	}
}
