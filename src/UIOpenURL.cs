/*
 * Opens a web page on click, picking the address by the inspector's urlType. Generic uses whatever
 * was put in url, while the other two types overwrite url before Application.OpenURL runs.
 */
using UnityEngine;

public class UIOpenURL : MonoBehaviour
{
	public enum URLType
	{
		Generic,
		ReportProblem,
		Feedback	
	}

	public URLType urlType = URLType.Generic;
	public string url;
	
	void Start()
	{
	}
	
	void Update()
	{
	}

	void OnClick()
	{
		switch(urlType)
		{
			case URLType.Generic:
				break;
			case URLType.ReportProblem:
				url = "http://helpdesk.example/anonymous_requests/new";
			
				url += "?ticket[subject]=";
				url += WWW.EscapeURL("Problem in SYRITRA Runner");
				url += "&ticket[description]=";
			
				// Additional info
				string additional = "\n\n\n\n--------AdditionalInfo--------\n";
				additional += "operatingSystem: " + SystemInfo.operatingSystem + "\n";
				additional += "leaderboardID: " + Game.profile.GetSolleviaPlayerId() + "\n";
				additional += "deviceModel: " + SystemInfo.deviceModel + "\n";
				additional = WWW.EscapeURL(additional);
				url += additional;
				
				Debug.Log(url);
				break;
			case URLType.Feedback:
				url = "https://community.example/forums";
				break;
		}
		
		Application.OpenURL(url);
	}
}
