/*
 * Requests a player's and team's high scores from the backend through a batched getHighScores call
 * and delivers the response to a callback. The constructor stores the parameters as strings. Init
 * builds the caller, registers CustomProcessing as its response hook and sends the request. Update
 * is then polled and, once the caller reports a response, passes the caller's mContent to the
 * callback. CustomProcessing turns the JSON array into a Hashtable keyed by "yesterday" and
 * "today".
 */
using UnityEngine;
using System.Collections;

/*
 * This class is the initial version of the getHighScores RPC for R3.
 */

public class PersonalLeaderboardRPC
{
	public RpcBatchFuncCaller mRpcCaller;

	private RpcResponseCallback mResponseCallbackFunction = null;

	// backend params
	public string mPlayerId;
	public string mTeamId;
	public string mMaxResults;
	public string mDaysAgo;	// Not Currently Used
	
	/// <summary>
	/// The ids and count are turned into strings here because they are added as string parameters
	/// in Init.
	/// </summary>
	public PersonalLeaderboardRPC(int PlayerId, 
								  int TeamId, 
								  int maxResults, 
								  RpcResponseCallback _callback )
	{
		mPlayerId  = PlayerId.ToString();
		mTeamId    = TeamId.ToString();
		mMaxResults = maxResults.ToString();
		
		mResponseCallbackFunction = _callback;
	}
	
	public void Init()
	{
		mRpcCaller = new RpcBatchFuncCaller();
		
		// Setup the Caller.
		mRpcCaller.SetFunction( "getHighScores" );
		mRpcCaller.SetCustomProcessingHook( new RpcCaller.CustomProcessingHook(this.CustomProcessing) );
		
		mRpcCaller.AddParameter( "getHighScores", "playerId", mPlayerId);
		mRpcCaller.AddParameter( "getHighScores", "teamId", mTeamId);
		mRpcCaller.AddParameter( "getHighScores", "maxResult", mMaxResults);
		// CustomProcessing treats response element 0 as "yesterday" and element 1 as "today", so
		// this order of the daysAgo values pairs each response with its day.
		mRpcCaller.AddMultiParameter( "daysAgo", "1" );
		mRpcCaller.AddMultiParameter( "daysAgo", "0" );

		mRpcCaller.sendRequest();	
	}
	
	public System.Collections.Hashtable CustomProcessing( string responseText )
	{
		// A null decode result returns null, and a decoded value that is not an array makes this
		// cast throw.
		System.Collections.ArrayList responseArrayList = (System.Collections.ArrayList)MiniJSON.JsonDecode(responseText);

		if (responseArrayList == null)
		{
			return null;
		}
		
		// Process the Response and Return it as a HashMap
		// [{"didSucceed":true,"errorInfo":null,"PCgetHighScores":{"result":["1","2"],"didSucceed":true,"errorInfo":null,"beVersion":"1"}},
		//  {"didSucceed":true,"errorInfo":null,"PCgetHighScores":{"result":[],"didSucceed":true,"errorInfo":null,"beVersion":"1"}}]
		
		System.Collections.Hashtable retMap = new System.Collections.Hashtable();
		
		// Get the Highscores
		for (int i = 0; i < responseArrayList.Count; i++)
		{
			System.Collections.Hashtable dictResponse = (System.Collections.Hashtable)responseArrayList[i];
			
			string resultKey = "PCgetHighScores";
			string dayKey = string.Empty;
			
			// Elements after the second are skipped.
			if (i == 0) dayKey = "yesterday";
			else if (i == 1) dayKey = "today";
			else continue;
			
			foreach (System.Collections.DictionaryEntry entry in dictResponse)
			{
				// the actual RPCResponse
				System.Collections.Hashtable rpcResponse = (System.Collections.Hashtable)dictResponse[resultKey];
				// Pull our result Ids
				retMap[dayKey] = rpcResponse["result"] as System.Collections.Hashtable ?? new System.Collections.Hashtable();
			}
		}
				
		return retMap;
	}
	
	public bool Update()
	{
		// Before Init has been called there is no caller, so this reports that no response has
		// arrived.
		if (mRpcCaller == null) return false;
		
		bool responseReceived = mRpcCaller.Update();
		
		if (responseReceived)
		{
			// Invoke the Callback for us to Update our Leaderboard from the Server Results
            if (mResponseCallbackFunction != null )
			    mResponseCallbackFunction( mRpcCaller.mContent );
		}
		
		return responseReceived;
	}
	
	public delegate void RpcResponseCallback( System.Collections.Hashtable response );
}
