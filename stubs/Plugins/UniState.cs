// Stand-in for the key/value state store SDK that the game calls as UniState (SaveData.cs). The states live in
// memory; SaveData writes and reads the save file itself, at the path GetDevicePath gives. That folder is the
// environment variable UNISTATE_PATH when it is set, else "Game" under the user's local application data folder
// (or home folder); it is created when missing.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UniState
{
	public enum LoggingLevel
	{
		NONE,
		WARNINGS,
	}

	// With WARNINGS, adding a state that exists or updating one that does not is logged.
	public static LoggingLevel loggingLevel = LoggingLevel.NONE;

	static Dictionary<string, object> mStates = new Dictionary<string, object>();

	public static bool HasState(string key)
	{
		return mStates.ContainsKey(key);
	}

	public static void AddState(string key, object value)
	{
		if (mStates.ContainsKey(key))
			Warn("AddState: '" + key + "' already exists");
		mStates[key] = value;
	}

	public static void UpdateState(string key, object value)
	{
		if (!mStates.ContainsKey(key))
			Warn("UpdateState: '" + key + "' does not exist");
		mStates[key] = value;
	}

	public static string GetStateAsString(string key)
	{
		object value;
		return mStates.TryGetValue(key, out value) && value != null ? value.ToString() : string.Empty;
	}

	// An int state, or a string state that reads as an int; anything else is 0.
	public static int GetStateAsInt(string key)
	{
		object value;
		if (!mStates.TryGetValue(key, out value) || value == null)
			return 0;
		if (value is int)
			return (int)value;
		int result;
		int.TryParse(value.ToString(), out result);
		return result;
	}

	// A copy of every state.
	public static Dictionary<string, object> DumpStates()
	{
		return new Dictionary<string, object>(mStates);
	}

	// Drops every state (SaveData.Delete flushes, then saves what is left).
	public static void Flush()
	{
		mStates.Clear();
	}

	public static string GetDevicePath(string fileName)
	{
		string folder = Environment.GetEnvironmentVariable("UNISTATE_PATH");
		if (string.IsNullOrEmpty(folder))
		{
			string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			if (string.IsNullOrEmpty(root))
				root = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
			folder = Path.Combine(root, "Game");
		}
		Directory.CreateDirectory(folder);
		return Path.Combine(folder, fileName);
	}

	static void Warn(string message)
	{
		if (loggingLevel >= LoggingLevel.WARNINGS)
			Debug.LogWarning("UniState: " + message);
	}
}
