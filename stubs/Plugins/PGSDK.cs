// Stand-in for the partner/advertising SDK that the game calls as PGSDK (IAP.cs, ShowAdvert.cs,
// PGNotifyJoinTeam.cs). Nothing is sent anywhere: each call is kept in Sent (for tests) and printed as one line
// "[PGSDK] ...". Nothing in the game creates it: the instance is the PGSDK component that is awake in the scene
// (the start adds one if it wants the SDK present), and the callers skip it while there is none.
using System.Collections.Generic;
using UnityEngine;

public class PGSDK : MonoBehaviour
{
	public static PGSDK Instance;

	// Every call received, as "ReportIAPCompleted <productId> <receipt>", "NotifyJoinTeam <teamName>" or
	// "PostInterstitialMessage <message> <value>".
	public static List<string> Sent = new List<string>();

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	public void ReportIAPCompleted(string productId, string receipt)
	{
		Add("ReportIAPCompleted " + productId + " " + receipt);
	}

	public void NotifyJoinTeam(string teamName)
	{
		Add("NotifyJoinTeam " + teamName);
	}

	public void PostInterstitialMessage(string message, int value)
	{
		Add("PostInterstitialMessage " + message + " " + value);
	}

	static void Add(string call)
	{
		Sent.Add(call);
		Debug.Log("[PGSDK] " + call);
	}
}
