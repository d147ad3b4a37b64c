/*
 * Fetches five team score results in one batch and reshapes the batched reply into a single table
 * keyed by period names such as "lastweek" and "today". Init registers CustomProcessing as the
 * response hook, then queues the five calls and sends them. Update is polled afterwards and hands
 * the caller's content to the callback once done. The order of the calls queued in Init must match
 * the index mapping in CustomProcessing.
 */
using UnityEngine;
using System.Collections;

public class TeamLeaderboardRPC
{
    public delegate void RpcResponseCallback(Hashtable response);
    private RpcResponseCallback mResponseCallbackFunction;
    
    public RpcBatchCaller mRpcCaller;
    
    public TeamLeaderboardRPC(RpcResponseCallback _callback)
    {
        mResponseCallbackFunction = _callback;
    }
    
    public void Init()
    {
        mRpcCaller = new RpcBatchCaller();
        mRpcCaller.SetCustomProcessingHook (new RpcCaller.CustomProcessingHook(CustomProcessing));
        mRpcCaller.SetFuncsAndArgs("getTeamScoreWeekly", "daysAgo", "7");
        mRpcCaller.SetFuncsAndArgs("getTeamScoreDaily", "daysAgo", "1");
        mRpcCaller.SetFuncsAndArgs("getTeamScoreDaily", "daysAgo", "0");
        mRpcCaller.SetFuncsAndArgs("getTeamScoreWeekly", "daysAgo", "0");
        mRpcCaller.SetFuncsAndArgs("getTeamScoreSeasonal", "daysAgo", "0");
        mRpcCaller.sendRequest();
    }

    /// <summary>
    /// Decodes the reply as a JSON array where element i answers the i-th call queued in Init. Each
    /// element is a table holding that call's response under the function name prefixed with "PC".
    /// That response's "result" entry is stored under the period key.
    /// </summary>
    public Hashtable CustomProcessing(string responseText)
    {
        ArrayList response = (ArrayList)MiniJSON.JsonDecode(responseText);
        
        Hashtable content = new Hashtable();
        for (int i=0; i<response.Count; i++)
        {
            string func = string.Empty;
            string key = string.Empty;
            
            Hashtable respTable = (Hashtable)response[i];
        
            // Index 0 is the weekly call with daysAgo 7 and becomes "lastweek". Index 3 is the
            // weekly call with daysAgo 0 and becomes "thisweek". Both use the same function name,
            // so only position tells them apart.
            switch (i)
            {
                case 0:
                    func = "PCgetTeamScoreWeekly";
                    key = "lastweek";
                    break;
                case 1:
                    func = "PCgetTeamScoreDaily";
                    key = "yesterday";
                    break;
                case 2:
                    func = "PCgetTeamScoreDaily";
                    key = "today";
                    break;
                case 3:
                    func = "PCgetTeamScoreWeekly";
                    key = "thisweek";
                    break;
                case 4:
                    func = "PCgetTeamScoreSeasonal";
                    key = "season";
                    break;
                default:
                    break;
            }

            // The loop body never uses item, so it repeats the same lookup once per entry. An
            // empty respTable stores nothing for that period.
            foreach(DictionaryEntry item in respTable)
            {
                Hashtable funcResponse = (Hashtable)respTable[func];
                content[key] = (Hashtable)funcResponse["result"];
            }
        }
        return content;
    }
    
    public bool Update()
    {
        if (mRpcCaller == null)
        {
            return false;
        }
        bool done = mRpcCaller.Update ();
        if (done)
        {
            mResponseCallbackFunction(mRpcCaller.mContent);
        }
        return done;
    }
}
