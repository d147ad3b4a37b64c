/*
 * Wraps one remote request for a best score, with daysAgo set to 1, for the given player and team
 * ids. The constructor stores the ids as strings along with the callback, and Init builds and
 * sends the request. The caller then polls Update, which passes mRpcCaller's content to the
 * callback whenever the caller's Update reports completion.
 */
using UnityEngine;
using System.Collections;

public class YesterdaysBestScoreRPC
{
	public delegate void RpcResponseCallback (Hashtable response);
	private RpcResponseCallback mResponseCallbackFunction;
	
	public RpcCaller mRpcCaller;

	private string mPlayerId;
	private string mTeamId;
		
	public YesterdaysBestScoreRPC(int playerId, int teamId, RpcResponseCallback _callback)
	{
		mPlayerId = playerId.ToString();
		mTeamId = teamId.ToString();
		mResponseCallbackFunction = _callback;
    }
		
	public void Init()
	{
        mRpcCaller = new RpcCaller();
        mRpcCaller.SetFunction("getBestScore");
        mRpcCaller.AddParameter("playerId", mPlayerId);
		mRpcCaller.AddParameter("teamId", mTeamId);
        mRpcCaller.AddParameter("daysAgo", "1");
        mRpcCaller.sendRequest();
    }
		
	public bool Update()
	{
		// Before Init runs there is no caller, so polling simply returns false.
		if(mRpcCaller == null)
		{
			return false;
		}
		
		bool complete = mRpcCaller.Update();
        if (complete) mResponseCallbackFunction(mRpcCaller.mContent);
		return complete;
	}
}
