/*
 * Keeps one component alive across scenes that turns game and purchase activity into GA analytics
 * events. Numeric amounts such as yards, coins and head-start counts are first reduced to range
 * labels through lookup tables filled in Awake, then joined with enum names into colon-separated
 * event names. Each public event method builds its name or business event, passes it to GA.API,
 * and then calls GA_Queue.SubmitQueue. Awake must run before any bucketed method is called,
 * because the tables start empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GA_GameObjectManager : MonoBehaviour 
{
    #region private class variables
    /// <summary>
    /// Member names become the first segment after "GA:" in design event names.
    /// </summary>
    private enum eEventCategory
    {
        Application,
        GamePlay,
        CoinPurchase,
        IAP,
        Customization,
        CodeRedeem
    }
    /// <summary>
    /// AnalyticEventPickup adds a pickup type's integer value to Coin's value, so the order of
    /// these members decides which name a pickup maps to; for example, a pickup value of 2 gives
    /// JumpShoes.
    /// </summary>
    private enum eEventId
    {
        Coin,
        Football,
        JumpShoes,
        Magnet,
        Invulnerability,
        Yards       
    }
    private enum eEventTopic
    {
        Items,
        TeamContribution,
        Performance,
        Team
    }
    #endregion

    #region private dictionaries
    /// <summary>
    /// Each key is the inclusive lower bound of a range, and its value is the label for that range.
    /// The lookup expects the keys to come back in the ascending order they were added.
    /// </summary>
    private Dictionary<int, string> mYardStrings = new Dictionary<int, string>();
    private Dictionary<int, string> mCoinStrings = new Dictionary<int, string>();
    private Dictionary<int, string> mHeadStartStrings = new Dictionary<int, string>();
    #endregion
    #region unity methods
    void Awake()
    {
        // Keeps this object and its filled tables when a new scene loads, so callers in later
        // scenes still reach the same instance.
        DontDestroyOnLoad(gameObject);
        #region yardStrings
        mYardStrings.Add(0, "0-499");
        mYardStrings.Add(500, "500-999");
        mYardStrings.Add(1000, "1000-2499");
        mYardStrings.Add(2500, "2500-4999");
        mYardStrings.Add(5000, "5000-8999");
        mYardStrings.Add(9000, "9000-14999");
        mYardStrings.Add(15000, "15000-24999");
        mYardStrings.Add(25000, "25000-49999");
        mYardStrings.Add(50000, "50000-74999");
        mYardStrings.Add(75000, "75000-99999");
        mYardStrings.Add(100000, "100000-199999");
        mYardStrings.Add(200000, "200000-299999");
        mYardStrings.Add(300000, "300000-399999");
        mYardStrings.Add(400000, "400000-499999");
        mYardStrings.Add(500000, "500000-999999");
        mYardStrings.Add(1000000, ">=1000000");
        #endregion

        #region coinStrings
        mCoinStrings.Add(0, "0-9");
        mCoinStrings.Add(10, "10-99");
        mCoinStrings.Add(100, "100-349");
        mCoinStrings.Add(350, "350-499");
        mCoinStrings.Add(500, "500-749");
        mCoinStrings.Add(750, "750-1999");
        mCoinStrings.Add(2000, "2000-9999");
        mCoinStrings.Add(10000, "10000-24999");
        mCoinStrings.Add(25000, "25000-49999");
        mCoinStrings.Add(50000, "50000-74999");
        mCoinStrings.Add(75000, "75000-99999");
        mCoinStrings.Add(100000, "100000-199999");
        mCoinStrings.Add(200000, "200000-299999");
        mCoinStrings.Add(300000, "300000-399999");
        mCoinStrings.Add(400000, "400000-499999");
        mCoinStrings.Add(500000, "500000-999999");
        mCoinStrings.Add(1000000, ">=1000000");
        #endregion
        #region headStartStrings
        mHeadStartStrings.Add(0, "0-9");
        mHeadStartStrings.Add(10, "10-19");
        mHeadStartStrings.Add(20, "20-49");
        mHeadStartStrings.Add(50, "50-99");
        mHeadStartStrings.Add(100, ">=100");
        #endregion
    }


    /// <summary>
    /// Lets code that is not a MonoBehaviour start a coroutine on this object, which persists
    /// across scenes.
    /// </summary>
    public void RunCoroutine(IEnumerator routine)
    {
        StartCoroutine(routine);
    }

    #endregion
    #region analytic event methods
    /// <summary>
    /// Returns the label whose range holds _num by scanning the keys in order. With the coin table,
    /// 700 passes 0 through 500 but fails the next-key test until key 500, whose next key 750 is
    /// above it, giving "500-749". Any value under the first key falls through to the first label.
    /// </summary>
    string GetStringMappingForNumber(int _num, Dictionary<int,string> _mapping)
    {
        int[] keys = new int[_mapping.Count];
        _mapping.Keys.CopyTo(keys, 0);
        for(int i=0; i<_mapping.Count;++i)
        {
            if(_num >= keys[i])
            {
                // The last-index test comes first, so keys[i+1] is never read past the end. The
                // top key therefore has no upper bound: 3000000 yards gives ">=1000000".
                if((i == _mapping.Count - 1) || (_num < keys[i+1]))
                {
                    return _mapping[keys[i]];
                }
            }
        }
        return _mapping[keys[0]];

    }
    //These methods can be called from other scripts to send an analytic event of that type.
    public void AnalyticEventYards(int _numYards)
    {
        string bucket = GetStringMappingForNumber(_numYards, mYardStrings);
        // For example, 1200 yards produces "GA:GamePlay:Performance:Yards:1000-2499".
        string eventName = "GA:" + (eEventCategory.GamePlay).ToString() + ":" + (eEventTopic.Performance).ToString() + ":" + eEventId.Yards + ":" + bucket;
        GA.API.Design.NewEvent(eventName);
        GA_Queue.SubmitQueue();
    }
    public void AnalyticEventCoins(int _numCoins)
    {
        string bucket = GetStringMappingForNumber(_numCoins, mCoinStrings);
        string eventName = "GA:" + (eEventCategory.GamePlay).ToString() + ":" + (eEventTopic.Items).ToString() + ":" + eEventId.Coin + ":" + bucket;
        GA.API.Design.NewEvent(eventName);
        GA_Queue.SubmitQueue();
    }
    public void AnalyticEventPickup(ePickupType _type)
    {
        int id = (int)eEventId.Coin + (int)_type;   //get the correct enum value for the pickup type
        // The pickup events carry no bucket or value, only the item name.
        string eventName = "GA:" + (eEventCategory.GamePlay).ToString() + ":" + (eEventTopic.Items).ToString() + ":" + ((eEventId)id).ToString();
        GA.API.Design.NewEvent(eventName);
        GA_Queue.SubmitQueue();
    }


    public void AnalyticEventCoinPurchase(ePowerupType _type, int _count)
    {
        // Only the power-up whose enum name is exactly "headStart" is bucketed. The label is
        // appended with no separator, so a count of 25 gives "...:Items:headStart20-49".
        if(_type.ToString() == "headStart")
        {
            string bucket = GetStringMappingForNumber(_count,mHeadStartStrings);
            string eventName = "GA:" + (eEventCategory.CoinPurchase).ToString() + ":" + (eEventTopic.Items).ToString() + ":" + _type.ToString() + bucket;
            GA.API.Design.NewEvent(eventName);

        }
        else
        {
            // Other power-ups append the raw count directly after the type name, so a count of 3
            // ends the name with the type name followed by "3".
            string eventName = "GA:" + (eEventCategory.CoinPurchase).ToString() + ":" + (eEventTopic.Items).ToString() + ":" + _type.ToString() + _count;
            GA.API.Design.NewEvent(eventName);
        }
        GA_Queue.SubmitQueue();
    }
    public void AnalyticEventTeamContributionPurchase()
    {
        string eventName = "GA:" + (eEventCategory.CoinPurchase).ToString() + ":" + (eEventTopic.TeamContribution).ToString() ;
        GA.API.Design.NewEvent(eventName);
        GA_Queue.SubmitQueue();
    }
    public void AnalyticEventIAP(string productID, float amount)
    {
        // Converts the amount to cents with the currency fixed as USD; the int cast truncates
        // toward zero, so 4.5 becomes 450.
        GA.API.Business.NewEvent(productID, "USD", (int)(amount * 100f));
        GA_Queue.SubmitQueue();
    }
    public void AnalyticEventCustomizeTeam(int team)
    {
        string eventName = "GA:" + (eEventCategory.Customization).ToString() + ":" + (eEventTopic.Team).ToString() + ":" + team;
        GA.API.Design.NewEvent(eventName);
        GA_Queue.SubmitQueue();
    }
    public void AnalyticEventOnDeath(string _obstacleName)
    {
        // The yardage is read at the moment of death and sent as the event's numeric value, while
        // the obstacle name goes into the event name.
        int distance = Game.run.score.GetCurrentYardage();
        string eventName = "GA:" + (eEventCategory.GamePlay).ToString() + ":" + "PlayerDeath" + ":" + _obstacleName;
        GA.API.Design.NewEvent(eventName, (float)distance);
        GA_Queue.SubmitQueue();
    }
    public void AnalyticEventContinue(int continueCount, bool continuing)
    {
        // The bool is formatted as "True" or "False", e.g. "GA:GamePlay:Continue:2:True".
        string eventName = "GA:" + (eEventCategory.GamePlay).ToString() + ":Continue:" + continueCount + ":" + continuing;
        GA.API.Design.NewEvent(eventName);
        GA_Queue.SubmitQueue();
    }

    public void AnalyticEventCodeRedeem( string code )
    {
        // The redeemed code is placed in the event name exactly as given.
        string eventName = "GA:" + (eEventCategory.CodeRedeem).ToString() + ":" + (eEventTopic.Items).ToString() + ":" + code;
        GA.API.Design.NewEvent(eventName);
        GA_Queue.SubmitQueue();
    }
    #endregion

    #region app control analytic events
    public void OnApplicationQuit ()
    {
    }

    private void OnApplicationPause(bool paused)
    {
        // This runs only on resume, and only when the setting is on. A fresh session UUID makes
        // resumed play count as a new session.
        if (!paused)
        {
            if(GA.SettingsGA.NewSessionOnResume)
            {
                GA.API.GenericInfo.SetSessionUUID();
            }
        }
    }
    #endregion

}
