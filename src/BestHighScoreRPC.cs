/*
 * Sends a player's score to the server in one batched RPC and, when asked, fetches the best score
 * for that player and team in the same batch. The constructor stores the ids and score as strings,
 * Init builds and sends the batch, and Update is then polled. On a successful poll, the caller's
 * callback receives the batch caller's content.
 */
using UnityEngine;
using System.Collections;
public class BestHighScoreRPC {

    public delegate void RpcResponseCallback(Hashtable response);
    RpcResponseCallback mResponseCallbackFunction;
    public RpcBatchCaller mRpcCaller;

    public string mPlayerId;
    public string mTeamId;
    public string mScore;
    public bool mGetBestScore;

    public BestHighScoreRPC(int playerId, int teamId, int score, bool getBest, RpcResponseCallback _callback)
    {
        mPlayerId = playerId.ToString();
        mTeamId = teamId.ToString();
        mScore = score.ToString();
        mGetBestScore = getBest;
        mResponseCallbackFunction = _callback;
    }

    public void Init()
    {

        mRpcCaller = new RpcBatchCaller();
        mRpcCaller.SetCustomProcessingHook(CustomProcessing);

        mRpcCaller.SetFunction("setHighScore");
        mRpcCaller.AddParameter("setHighScore", "playerId", mPlayerId);
        mRpcCaller.AddParameter("setHighScore", "teamId", mTeamId);
        mRpcCaller.AddParameter("setHighScore", "score", mScore);

        if (mGetBestScore)
        {
            mRpcCaller.SetFunction("getBestScore");
            mRpcCaller.AddParameter("getBestScore", "playerId", mPlayerId);
            mRpcCaller.AddParameter("getBestScore", "teamId", mTeamId);
        }

        mRpcCaller.sendRequest();
    }
    /// <summary>
    /// Hook for the batch caller. The response is a JSON array of per-function tables, and only an
    /// entry keyed PCgetBestScore is used, taking its result table. If several entries carry it,
    /// the last one wins; if none do, an empty table is returned.
    /// </summary>
    public Hashtable CustomProcessing(string responseText)
    {
        // Parse the response
        ArrayList responseList = (ArrayList)MiniJSON.JsonDecode(responseText);
        Hashtable result = new Hashtable();

        for (int i = 0; i < responseList.Count; i++)
        {
            Hashtable functionResults = (Hashtable) responseList[i];
            string functionName = string.Empty;
            // Do the below for each item in the response
            foreach (DictionaryEntry item in functionResults)
            {
                if (item.Key.ToString() == "PCgetBestScore")
                {
                    functionName = "PCgetBestScore";
                }
                else
                {
                    continue;
                }
                Hashtable bestScoreEntry = (Hashtable)functionResults[functionName];
                result = (Hashtable)bestScoreEntry["result"];
            }
        }
        return result;
    }

    /// <summary>
    /// Returns false until Init has created the batch caller. After that it returns the caller's
    /// own Update result and invokes the callback on every call where that result is true.
    /// </summary>
    public bool Update()
    {
        if (mRpcCaller == null)
        {
            return false;
        }

        bool success = mRpcCaller.Update();

        if (success)
        {
            mResponseCallbackFunction(mRpcCaller.mContent);
        }

        return success;
    }
}
