/*
 * Sends one "setTeamContribution" call with the profile's player and team ids, an amount and a
 * time-based key, then polls it and passes the reply content to the callback. The constructor
 * captures the values, Init builds and sends the request, and Update is then called repeatedly;
 * before Init it returns false.
 */
using UnityEngine;
using System.Collections;

public class TeamContributionRPC
{
    public delegate void RpcResponseCallback(Hashtable response);
    private RpcResponseCallback mResponseCallbackFunction;
    
    public RpcCaller mRpcCaller;
    private int mPlayerId;
    private int mTeamId;
    private int mAmount;
	private double mUnique;
    
    public TeamContributionRPC(int amount, RpcResponseCallback _callback)
    {
        mPlayerId = Game.profile.GetSolleviaPlayerId();
		mTeamId = Game.profile.GetTeam();
		mAmount = amount;
		// Convert.ToInt64 rounds TotalSeconds to the nearest whole number, so the key is a count
		// of whole seconds since the Unix epoch.
		System.TimeSpan diff = System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0,0,0,0);
		mUnique = System.Convert.ToInt64(diff.TotalSeconds);
        mResponseCallbackFunction = _callback;
    }
    
    public void Init()
    {
        mRpcCaller = new RpcCaller();
        mRpcCaller.SetFunction("setTeamContribution");
        mRpcCaller.AddParameter("playerId", mPlayerId.ToString());
        mRpcCaller.AddParameter("teamId", mTeamId.ToString());
        mRpcCaller.AddParameter("amount", mAmount.ToString());
        mRpcCaller.AddParameter("uniqueKey", mUnique.ToString());
        mRpcCaller.sendRequest();
    }
    
    public bool Update()
    {
        if (mRpcCaller == null)
        {
            return false;
        }
        // The callback runs in every call where the caller reports done, and the same flag is
        // returned so the owner knows when to stop polling.
        bool done = mRpcCaller.Update ();
        if (done)
        {
            mResponseCallbackFunction(mRpcCaller.mContent);
        }
        return done;
    }    
}
