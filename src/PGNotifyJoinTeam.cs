using UnityEngine;

/*
 * Class to notify the Backend what our current team is.
 */
public class PGNotifyJoinTeam : MonoBehaviour 
{
	void OnPress(bool isPressed) 
	{
		if (isPressed) 
		{
			SendCurrentTeamToPG();
		}
	}

	public static void SendCurrentTeamToPG()
	{
		// Nothing is sent when the PG SDK is absent.
		if (PGSDK.Instance != null)
		{
			int currentTeam = Game.profile.GetTeam();
			
			// Load our Team Data
			Customize.LoadJerseys();
			
			string teamName = Customize.jerseys[currentTeam.ToString()]["team"].ToString();
	
			PGSDK.Instance.NotifyJoinTeam(teamName);
		}
	}
}
