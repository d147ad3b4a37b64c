/*
 * Schedules repeated session-log uploads at growing random delays and sends each one as a
 * "logSession" RPC. GameSession builds a list of delay bounds and arms an InGameTimer with a delay
 * drawn from them. On each expiry it creates a fresh GameSessionLogger when the device is
 * reachable, then re-arms the timer with the next delay. Its Update polls the current logger's
 * RPC. GameSessionLogger fills its fields in SetSessionDetails, which must run before Init because
 * Init reads them, including the three version parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameSession : MonoBehaviour
{
    /// <summary>
    /// Upper bounds, in seconds, of successive delay windows; NextTimeInterval walks them in order.
    /// </summary>
    List<float> mSessionIntervals;
    InGameTimer mSessionTimer;
    GameSessionLogger mSessionLogger;

    bool hasStarted;
    int mLastIndex;
    int mIntervalCount;
    /// <summary>
    /// End of the previous window, so each delay is drawn from the gap between consecutive bounds;
    /// it starts at 0.
    /// </summary>
    float mLastTimeInterval;

    public void InitTimers()
    {
        mSessionIntervals = new List<float>();
        mSessionIntervals.Add(1.0f);
        mSessionIntervals.Add(3.0f);
        mSessionIntervals.Add(5.0f);
        mSessionIntervals.Add(10.0f);
        mSessionIntervals.Add(30.0f);
        mSessionIntervals.Add(60.0f);
        mIntervalCount = mSessionIntervals.Count;
        Debug.Log("Sollevia Session Logging: Started");
    }

    public void Start()
    {
        // If InitTimers has not run, mIntervalCount is 0, so this first delay is a flat 60
        // seconds.
        float initInterval = NextTimeInterval();
        mSessionTimer = new InGameTimer(initInterval, SpawnSessionLog);
        mSessionTimer.Reset();
        // Start can run again to rebuild the timer, but the flag means only the first timer built
        // is added to Game.gameTimers.
        if (!hasStarted)
        {
            Game.gameTimers.Add(mSessionTimer);
        }
        hasStarted = true;
    }

    public void Update()
    {
        if (mSessionLogger != null)
        {
            mSessionLogger.Update();
        }
    }

    float NextTimeInterval()
    {
        // Once all six bounds are used, every further delay is 60 seconds.
        if (mLastIndex >= mIntervalCount)
        {
            return 60.0f;
        }

        float intervalEnd = mSessionIntervals[mLastIndex];
        mLastIndex += 1;
        // Example: the first call draws from 0 to 1, the second from 1 to 3, then 3 to 5, 5 to 10,
        // 10 to 30 and 30 to 60; each result is a fresh delay, not a running total.
        float result = UnityEngine.Random.Range(mLastTimeInterval, intervalEnd);
        mLastTimeInterval = intervalEnd;
        return result;
    }

    void SpawnSessionLog()
    {
        mSessionTimer.Stop();
        
        // An offline expiry skips the upload but still re-arms the timer, and any earlier logger
        // is kept.
        bool isConnected = Reachability.IsConnected();
        if (isConnected)
        {
               // This replaces any earlier logger, so Update polls only the latest RPC.
               mSessionLogger = new GameSessionLogger();
               mSessionLogger.SetSessionDetails();
               mSessionLogger.Init();
        }
        
        float newInterval = NextTimeInterval();
        mSessionTimer.Reset(newInterval);

    }
}

public class GameSessionLogger 
{
    public RpcCaller mRpcCaller;

    List<string> mVersionInfo;
    string mPlayerId;
    string mEndTime;
    string mOnlineState;
    string mSessionId;
    
    /// <summary>
    /// Static, so the first logger that runs SetSessionDetails sets it, and every later log reports
    /// that same begin time.
    /// </summary>
    static string msBeginTime = null;

    public void Init()
    {
        mRpcCaller = new RpcCaller();
        mRpcCaller.SetFunction("logSession");
        mRpcCaller.AddParameter("playerId", mPlayerId);
        mRpcCaller.AddParameter("beginTime", msBeginTime);
        mRpcCaller.AddParameter("endTime", mEndTime);
        mRpcCaller.AddParameter("onlineState", mOnlineState);
        mRpcCaller.AddParameter("sessionId", mSessionId);
        mRpcCaller.AddParameter("verMajor", mVersionInfo[0]);
        mRpcCaller.AddParameter("verMinor", mVersionInfo[1]);
        mRpcCaller.AddParameter("verPatch", mVersionInfo[2]);
        mRpcCaller.sendRequest();
    }

    public bool Update()
    {
        if (mRpcCaller == null)
        {
            return false;
        }

        return mRpcCaller.Update();
    }


    public void SetSessionDetails()
    {
        int timeOffset     = Game.profile.GetClientServerGmtTimeOffset();
        // Server-aligned Unix time: the local UTC timestamp minus the profile's client-server
        // offset.
        int currentTime    = Utilities.GetUTCNowAsUnixTimestamp() - timeOffset;

        mPlayerId       = Game.profile.GetSolleviaPlayerId().ToString ();
        mEndTime        = currentTime.ToString();
        
        if (msBeginTime == null)
        {
            msBeginTime = mEndTime;
        }
                 
        mOnlineState    = 1.ToString();
        mSessionId      = Game.profile.GetTotalSessions().ToString (); 
        VersionInfo();
    }
    
    List<string> VersionInfo()
    {
        // Cached after the first call, so the version is split only once per logger.
        if(mVersionInfo != null)
        {
            return mVersionInfo;
        }
        
        mVersionInfo = new List<string>();
        string[] versionParts = Version.bundleVersion.Split ('.');
        
        int i;
        for ( i = 0; i < versionParts.Count(); ++i) 
        {
            mVersionInfo.Add(versionParts[i]);
        }

        // Pads to three parts so Init can index 0 to 2: "1.4" becomes 1, 4, 0. Parts beyond the
        // third are kept but not sent.
        for(int j = 3; j > i; j--)
        {
            mVersionInfo.Add("0");
        }
        return mVersionInfo;
    }

}
