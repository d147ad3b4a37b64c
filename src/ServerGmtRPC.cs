/*
 * Fetches the "gmt" function through an RpcCaller. Init creates the caller and sends the request.
 * Update is then polled: it returns false before Init, and once the caller reports done it passes
 * the response table to the callback.
 */
using System.Collections;
using UnityEngine;

public class ServerGmtRPC
{
    public ServerGmtRPC(RpcResponseCallback _callback)
    {
        mResponseCallbackFunction = _callback;
    }

    public void Init()
    {
        mRpcCaller = new RpcCaller();
        mRpcCaller.SetFunction("gmt");
        mRpcCaller.sendRequest();
    }

    public bool Update()
    {
        if (mRpcCaller == null) return false;

        bool done = mRpcCaller.Update();
        if (done)
        {
            mResponseCallbackFunction(mRpcCaller.mContent);
        }

        return done;
    }
    public RpcCaller mRpcCaller;
    private RpcResponseCallback mResponseCallbackFunction;
	
	public delegate void RpcResponseCallback(Hashtable response);
}
