/*
 * Wraps one RpcCaller request that sets either the gamer tag or the jersey name for the current
 * player. Init must be called once to build and send the request. Update then polls it and, when
 * the reply is ready, calls the callback with the reply content.
 */
using UnityEngine;
using System.Collections;

public class NameValidatorRPC
{ 
	public delegate void RpcResponseCallback(Hashtable response);
	
	public RpcCaller mRpcCaller;
    private RpcResponseCallback mResponseCallbackFunction;
    private string mValue;
    private string mAttribute;

    public NameValidatorRPC(string Value, string attribute, RpcResponseCallback callback)
    {
        mValue = Value;
        mAttribute = attribute;
        mResponseCallbackFunction = callback;
    }

	/// <summary>
	/// Any attribute other than the two known names logs an error and returns before parameters are
	/// added or the request is sent.
	/// </summary>
	public void Init()
    {
		mRpcCaller = new RpcCaller();
        if (mAttribute == "gamerTag")
        {
            mRpcCaller.SetFunction("setGamerTag");
        }
        else if (mAttribute == "jerseyName")
        {
            mRpcCaller.SetFunction("setJerseyName");
        }
        else
        { 
            Debug.LogError("Unknown name type: "+ mAttribute);
            return;
        }
        mRpcCaller.AddParameter(mAttribute, mValue);
        mRpcCaller.AddParameter("playerId", Game.profile.GetSolleviaPlayerId().ToString());
        
		mRpcCaller.sendRequest();
	}

	// Should be called every frame
	public bool Update()
    {
		if(mRpcCaller == null)
			return false;
		
		// The callback runs on each call where RpcCaller.Update reports ready.
		bool ready = mRpcCaller.Update();
		if(ready)
			mResponseCallbackFunction(mRpcCaller.mContent);
        
		return ready; // tell caller to drop ref to RpcCaller when ready
	}
}
