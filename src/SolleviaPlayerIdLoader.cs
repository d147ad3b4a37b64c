/*
 * Requests a player id from the server with a "getPlayerId" RPC and hands the response table to a
 * callback once the call completes. Init sends the request, and Update must then be polled.
 */
using UnityEngine;
using System.Collections;

public class SolleviaPlayerIdLoader
{
    public delegate void RpcResponseCallback (Hashtable response);
    private RpcResponseCallback mResponseCallbackFunction = null;
    public RpcCaller mRpcCaller;
    
    public SolleviaPlayerIdLoader (RpcResponseCallback callback)
    {
        mResponseCallbackFunction = callback;
    }
    
    public void Init()
    {
        mRpcCaller = new RpcCaller ();
        mRpcCaller.SetFunction ("getPlayerId");
        RuntimePlatform platform = Application.platform;
        // Platform code sent to the server: 1 on Android, 2 on iPhone and 0 on any other platform.
        string typeEnum = "0";
            switch (platform) {
                case RuntimePlatform.Android:
                    typeEnum = "1";
                    break;
                case RuntimePlatform.IPhonePlayer:
                    typeEnum = "2";
                    break;
        }
        mRpcCaller.AddParameter ("typeEnum", typeEnum);
        mRpcCaller.sendRequest();
    }
    public bool Update()
    {
        if (mRpcCaller == null) {
            return false;
        }

        bool isComplete = mRpcCaller.Update ();
        // The callback runs on every Update call that reports completion and receives the caller's
        // mContent table.
        if (isComplete) {
            mResponseCallbackFunction(mRpcCaller.mContent);
        }
        return isComplete;
    }
}
