// Stand-in for the analytics SDK that the game calls as GA (GA_GameObjectManager.cs). Nothing is sent anywhere:
// every event is kept in GA.Events (for tests) and printed as one line "[GA] ...".
using System;
using System.Collections.Generic;
using UnityEngine;

public class GA : MonoBehaviour
{
	public static GA_API API = new GA_API();
	public static GA_Settings SettingsGA = new GA_Settings();

	// Every event received, as "Design <name>", "Design <name> <value>", "Business <name> <currency> <amount>"
	// or "Session <id>".
	public static List<string> Events = new List<string>();

	internal static void Add(string e)
	{
		Events.Add(e);
		Debug.Log("[GA] " + e);
	}
}

public class GA_API
{
	public GA_Design Design = new GA_Design();
	public GA_Business Business = new GA_Business();
	public GA_GenericInfo GenericInfo = new GA_GenericInfo();
}

public class GA_Design
{
	public void NewEvent(string eventName)
	{
		GA.Add("Design " + eventName);
	}

	public void NewEvent(string eventName, float eventValue)
	{
		GA.Add("Design " + eventName + " " + eventValue);
	}
}

public class GA_Business
{
	public void NewEvent(string eventName, string currency, int amount)
	{
		GA.Add("Business " + eventName + " " + currency + " " + amount);
	}
}

public class GA_GenericInfo
{
	public void SetSessionUUID()
	{
		GA.Add("Session " + Guid.NewGuid().ToString());
	}
}

public class GA_Settings
{
	public bool NewSessionOnResume;
}

public class GA_Queue
{
	// Nothing is sent anywhere: the events stay in GA.Events.
	public static void SubmitQueue()
	{
	}
}
