using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Linq;

public class Tweaks : TrackItem 
{
    // -------------------------------------------------------------------------
    private static Dictionary<string,string> mTweaktionary = null;

    // -------------------------------------------------------------------------
    //                              ACCESSORS
    // -------------------------------------------------------------------------
    public static int GetTeamMultiplier(int team)
    {
        string val = GetTweakValue("teamMultiplier" + team);
        // A missing key gives a multiplier of 1; a non-numeric value throws FormatException.
        return null != val ? Convert.ToInt32(val) : 1;
    }

    public static bool IsBribeRixPromoActive()
    {
        string urlKey = "bribeRixPromo";
        string val = GetTweakValue(urlKey);
        // Value is read as an integer, so "0" is off and any other number is on; text like "true"
        // throws.
        return null != val ? Convert.ToBoolean(Convert.ToInt32(val)) : false;
    }

    public static string[] GetBribeRixCodes()
    {
        string urlKey = "bribeRixCodes";
        string val = GetTweakValue(urlKey);
        // Returns null, not an empty array, when the key is absent.
        return null != val ? val.Split(',') : null;
    }

    /// <summary>
    /// Returns a complete profanity list will all cached tweaks and the default profanity file
    /// </summary>
    public static string[] GetProfanityStrings()
    {
        //Merging default profanity from file with the tweaks profanity
        TextAsset profanityTextAsset = Resources.Load("Data/profanity", typeof(TextAsset)) as TextAsset;
        // The HashSet drops duplicate words across the file and the fetched list; result order is
        // not fixed.
        HashSet<string> profanityHash = new HashSet<string>(profanityTextAsset.text.Split(','));
        string val = GetTweakValue("profanity");
        if (null != val)
        {
            //Merge them with the profanity hash
            string[] profStringsFromTweak = val.Split(',');
            for (int i = 0; i < profStringsFromTweak.Length; ++i) profanityHash.Add(profStringsFromTweak[i]);
        }
        return profanityHash.ToArray();
    }

    public static int[] GetPowerUpCostPerLevel()
    {
        string val = GetTweakValue("powerUpCostPerLevel");
        if (null != val)
        {
            string[] strArray = val.Split(',');
            // One non-integer entry, including an empty one from a trailing comma, makes int.Parse
            // throw for the whole list.
            return strArray.Select(x => int.Parse(x)).ToArray(); //convert ot int 
        }
        return null;
    }

    public static void OnTweakTableReceived(Dictionary<string, string> tweakTable)
    {
        //Populates the tweak table
        PopulateTweakTable(tweakTable);
    }

    private static void PopulateTweakTable(Dictionary<string, string> tweakTable)
    {
        //Don't populate if already got an answer
        if (null != mTweaktionary) return;

        //Cache the tweaks recieved
        mTweaktionary = tweakTable;
        SetLocalTweakTable(mTweaktionary);
        Debug.Log("Tweak Table Loaded (" + mTweaktionary.Count + " keys)");
    }

    public static Dictionary<string, string> GetLocalTweakTable()
    {
        Debug.Log("Local Tweak Table restored");
        string tweaktionaryString = Game.profile.GetLastTweakTableString();
        Hashtable outputHash = (Hashtable)MiniJSON.JsonDecode(tweaktionaryString); //decode the tweak table hash
        if (null == outputHash) return new Dictionary<string, string>(); //Couldnt get user's last saved tweaks, return empty set
        // Every key and value must be a string, or the cast throws.
        return outputHash.Cast<DictionaryEntry>().ToDictionary(d => (string)d.Key, d => (string)d.Value); //convert back to dictionary
    }

    public static void SetLocalTweakTable(Dictionary<string, string> newTweaks)
    {
        // An empty table is not stored, so the previous cached copy survives.
        if (newTweaks.Count == 0)
        {
            Debug.Log("Local Tweak Table for storage is Empty!");
            return;
        }
        Debug.Log("Local Tweak Table stored");
        //Convert the tweak table into a Hashtable and then into JSON string for storage on the user's device
        Hashtable newTweakTable = new Hashtable(newTweaks);
        string jsonAsString = MiniJSON.JsonEncode(newTweakTable);

        //Convert the tweak table into a string and store it on user's device
        Game.profile.SetLastTweakTableString(jsonAsString);
    }

    /// <summary>
    /// Returns null when the table hasn't arrived or the key is missing; callers treat null as the
    /// default.
    /// </summary>
    public static string GetTweakValue(string keyString)
    {
        if (null != mTweaktionary && null != keyString && mTweaktionary.ContainsKey(keyString))
        {
            return mTweaktionary[keyString];
        }
        return null;
    }
}

public class TweaksLoader {
    // Externals
    public delegate void RpcResponseCallback(Hashtable response);
    private RpcResponseCallback mResponseCallbackFunction;
    public RpcCaller mRpcCaller = null;

    public TweaksLoader( TweaksLoader.RpcResponseCallback callback )
    {
        mResponseCallbackFunction = callback;
    }
    
    public void Init()
    {
        mRpcCaller = new RpcCaller();
        mRpcCaller.SetFunction( "getTweakTable" );
        mRpcCaller.sendRequest();
    }
    
    // Works through the state machine, and refreshes
    // components from internal info.
    // Returns true if everything is done...

    public bool Update()
    {
        if( mRpcCaller == null )
            return false;
        
        bool isDone = mRpcCaller.Update();
        
            // Is it done?
            
        if( isDone || mRpcCaller.mError != null ) {
            
            mResponseCallbackFunction( mRpcCaller.mContent );
        }

        return isDone;
    }
}

/*
 * 	This script is for testing purposes only.
 */
public class UICheatFreeCoins : MonoBehaviour {
    public UILabel CoinLabel;

    private void OnClick() 
	{
        int oldValue = SaveData.GetInt("TotalCoins");
		int newValue = oldValue + 10000;
		SaveData.SetInt("TotalCoins", newValue);
		CoinLabel.text = newValue.ToString();
	}
}
