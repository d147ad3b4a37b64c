/*
 * Fetches personal and team leaderboards over RPC and turns each server reply into comma-separated
 * entry strings that LeaderboardEntry.CreateEntries can parse. Each board keeps at most one
 * request in flight, along with a stored callback and a retry timer registered in Game.gameTimers.
 * If that timer fires before the reply arrives, the request is dropped and sent again with the
 * saved arguments. The owner must call Update every frame, since Update is what pumps the RPC
 * objects. A reply clears both the timer and the request, so a new Get call is accepted only after
 * a reply or after a Clear call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LeaderboardData
{
    /// <summary>
    /// The last field is "1" for the player's own entry and "0" for all others.
    /// LeaderboardEntry.FromPersonalString reads the fields in this same order.
    /// </summary>
    private const string PersonalLeaderboardStringFormat = "{0}:{1}:{2}:{3}:{4}";    // Name:Score:teamId:rank:Bold
    
    PersonalLeaderboardRPC mPersonalLeaderboardRPC;
    PersonalLeaderboardDataCallback mPersonalLeaderboardCallback;
    TeamLeaderboardRPC mTeamLeaderboardRPC;
    TeamLeaderboardDataCallback mTeamLeaderboardCallback;
    /// <summary>
    /// Seconds before an unanswered request is resent: the long value is used when
    /// Game.LeaderboardThrottling is set, the short one otherwise.
    /// </summary>
    private const float DEVELOPMENT_TIMEOUT = 0.3f;
    private const float PRODUCTION_TIMEOUT = 7f;
    /// <summary>
    /// Retry timers, one per board. Each is null whenever no request of that kind is being watched.
    /// </summary>
    private InGameTimer timerPersonalRPC = null;
    private InGameTimer timerTeamRPC = null;

    /// <summary>
    /// Arguments of the last personal request. They are kept so a resubmit can repeat the request
    /// and so the parser knows how many rank slots to build.
    /// </summary>
    private int personalTeamId;
    private int personalMaxResults;
    private PersonalLeaderboardDataCallback personalCallback;
    private TeamLeaderboardDataCallback teamCallback;

    public delegate void PersonalLeaderboardDataCallback(string yesterdaysLeaderboard, string todaysLeaderboard);
    public delegate void TeamLeaderboardDataCallback(string lastWeeksLeaderboard, string yesterdaysLeaderboard, string todaysLeaderboard, string thisWeeksLeaderboard, string seasonLeaderboard);

    public void Update()
    {
        if (mPersonalLeaderboardRPC != null)
        {
            mPersonalLeaderboardRPC.Update();
        }
        if (mTeamLeaderboardRPC != null)
        {
            mTeamLeaderboardRPC.Update();
        }
    }

    /// <summary>
    /// Ignored, with a log message, while a personal request is outstanding. Otherwise it saves the
    /// arguments, creates the retry timer if needed, starts the RPC and restarts the timer, so the
    /// full timeout counts from this send.
    /// </summary>
    public void GetPersonalLeaderboard(PersonalLeaderboardDataCallback _callback, int teamId, int maxResults)
    {
        if (mPersonalLeaderboardRPC == null)
        {
            personalTeamId = teamId;
            personalMaxResults = maxResults;
            personalCallback = _callback;

            if (timerPersonalRPC == null)
            {
                timerPersonalRPC = new InGameTimer(Game.LeaderboardThrottling ? PRODUCTION_TIMEOUT : DEVELOPMENT_TIMEOUT, ResubmitPersonalLeaderboardDispatch);
                Game.gameTimers.Add(timerPersonalRPC);
            }

            mPersonalLeaderboardCallback = _callback;
            mPersonalLeaderboardRPC = new PersonalLeaderboardRPC(Game.profile.GetSolleviaPlayerId(), teamId, maxResults, RPCPersonalLeaderboardContent);
            mPersonalLeaderboardRPC.Init();

            if (timerPersonalRPC != null)
                timerPersonalRPC.Reset();
        }
        else
        {
            Debug.Log("RPC Already Active: GetPersonalLeaderboard");
        }
    }
    /// <summary>
    /// Run by the timer. The timer is removed first so GetPersonalLeaderboard builds a fresh one.
    /// The field is nulled because GetPersonalLeaderboard refuses to start while it is set. If the
    /// reply has already arrived, nothing is resent.
    /// </summary>
    void ResubmitPersonalLeaderboardDispatch()
    {
        Debug.Log("Resubmitting PersonalLeaderboard...");
        _clearPersonalTimer();
        if (mPersonalLeaderboardRPC != null)
        {
            mPersonalLeaderboardRPC = null;
            GetPersonalLeaderboard(personalCallback, personalTeamId, personalMaxResults);
        }
    }
    private void _clearPersonalTimer()
    {
        if (timerPersonalRPC != null)
        {
            timerPersonalRPC.Stop();
            Game.gameTimers.Remove(timerPersonalRPC);
            timerPersonalRPC = null;
        }
    }
    /// <summary>
    /// A null response skips the callback but still clears the timer and the request slot.
    /// </summary>
    public void RPCPersonalLeaderboardContent(Hashtable response)
    {
        if (response != null)
        {
            Hashtable yesterdayResponse = (Hashtable)response["yesterday"];
            Hashtable todayResponse = (Hashtable)response["today"];

            string strYesterday = _processHashedPersonalResult(yesterdayResponse);
            string strToday = _processHashedPersonalResult(todayResponse);

            mPersonalLeaderboardCallback(strYesterday, strToday);
        }

        _clearPersonalTimer();
        mPersonalLeaderboardRPC = null;
    }
    /// <summary>
    /// Returns an empty string when the table has no "playerInfo" key. Otherwise it places entries
    /// by rank, skips rows named "name" or ranked 0, then adds the player's own row, which replaces
    /// whatever sat in its slot.
    /// </summary>
    private string _processHashedPersonalResult(Hashtable _toProcess)
    {
        string retString = string.Empty;
        if (_toProcess.ContainsKey("playerInfo"))
        {
            // Holds one slot per rank up to personalMaxResults. Slots still holding " " are dropped at
            // the end.
            ArrayList entryListUnsorted = new ArrayList();
            for (int i = 0; i < personalMaxResults; i++)
            {
                entryListUnsorted.Add(" ");
            }

            // Every entry of this board is stamped with the board's single teamId.
            int teamId = Convert.ToInt32(_toProcess["teamId"]);
            ArrayList scoresArray = (ArrayList)_toProcess["scores"];
            for (int i = 0; i < scoresArray.Count; i++)
            {
                Hashtable entryObject = (Hashtable)scoresArray[i];
                string score_name = Convert.ToString(entryObject["name"]);
                if (score_name.CompareTo("name") == 0)
                    continue;
                int entryRank = Convert.ToInt32(entryObject["rank"]);
                if (entryRank == 0)
                    continue;
                int entryScore = Convert.ToInt32(entryObject["score"]);
                // Rank is 1-based. A rank above personalMaxResults would index past the slot list and
                // throw.
                entryListUnsorted[entryRank - 1] = string.Format(PersonalLeaderboardStringFormat, entryObject["name"], entryScore, teamId, entryRank, "0");
            }
            Hashtable playerObject = (Hashtable)_toProcess["playerInfo"];
            int playerScore = Convert.ToInt32(playerObject["score"]);
            int playerRank = Convert.ToInt32(playerObject["rank"]);
            string player_name = Convert.ToString(playerObject["name"]);
            if (player_name.CompareTo("name") != 0)       // if the player's rank is beyond this page, the player's entry takes the last place
            {
                // For example, with personalMaxResults 10 and a player ranked 57, the entry goes in slot
                // 10 but keeps rank 57 in its text, with bold set to "1".
                int slot = playerRank;
                if (playerRank > personalMaxResults)
                    slot = personalMaxResults;
                entryListUnsorted[slot - 1] = string.Format(PersonalLeaderboardStringFormat, playerObject["name"], playerScore, teamId, playerRank, "1");
            }

            // Keeps only the filled slots, so gaps in rank close up. For example, if ranks 1, 2
            // and 4 are filled, the result is three entries in that order.
            ArrayList sortedArray = new ArrayList();
            for (int i = 0; i < entryListUnsorted.Count; i++)
            {
                if ((string)entryListUnsorted[i] == " ")
                    continue;
                sortedArray.Add(entryListUnsorted[i]);
            }
            retString = string.Join(",", sortedArray.ToArray(typeof(string)) as string[]);
        }
        return retString;
    }

    /// <summary>
    /// Same single-request and retry scheme as GetPersonalLeaderboard, with no arguments beyond the
    /// callback.
    /// </summary>
    public void GetTeamLeaderboard(TeamLeaderboardDataCallback _callback)
    {
        if (mTeamLeaderboardRPC == null)
        {
            teamCallback = _callback;

            if (timerTeamRPC == null)
            {
                timerTeamRPC = new InGameTimer(Game.LeaderboardThrottling ? PRODUCTION_TIMEOUT : DEVELOPMENT_TIMEOUT, ResubmitTeamLeaderboardDispatch);
                Game.gameTimers.Add(timerTeamRPC);
            }

            mTeamLeaderboardCallback = _callback;
            mTeamLeaderboardRPC = new TeamLeaderboardRPC(RPCTeamLeaderboardContent);
            mTeamLeaderboardRPC.Init();
            if (timerTeamRPC != null)
                timerTeamRPC.Reset();
        }
        else
        {
            Debug.Log("RPC Already Active: GetTeamLeaderboard");
        }
    }
    public void ResubmitTeamLeaderboardDispatch()
    {
        Debug.Log("Resubmitting TeamLeaderboard...");
        _clearTeamTimer();
        if (mTeamLeaderboardRPC != null)
        {
            mTeamLeaderboardRPC = null;
            GetTeamLeaderboard(teamCallback);
        }
    }
    public void _clearTeamTimer()
    {
        if (timerTeamRPC != null)
        {
            timerTeamRPC.Stop();
            Game.gameTimers.Remove(timerTeamRPC);
            timerTeamRPC = null;
        }
    }
    /// <summary>
    /// The response and all five period tables must be present, since each is read or passed to
    /// ContainsKey without a check. The callback receives the strings in the order lastweek,
    /// yesterday, today, thisweek, season.
    /// </summary>
    public void RPCTeamLeaderboardContent(Hashtable response)
    {
        Hashtable lastweekResponse = (Hashtable)response["lastweek"];
        Hashtable yesterdayResponse = (Hashtable)response["yesterday"];
        Hashtable todayResponse = (Hashtable)response["today"];
        Hashtable thisweekResponse = (Hashtable)response["thisweek"];
        Hashtable seasonResponse = (Hashtable)response["season"];

        string strLastWeek = _processHashedTeamResult(lastweekResponse);
        string strYesterday = _processHashedTeamResult(yesterdayResponse);
        string strToday = _processHashedTeamResult(todayResponse);
        string strThisWeek = _processHashedTeamResult(thisweekResponse);
        string strSeason = _processHashedTeamResult(seasonResponse);
        mTeamLeaderboardCallback(strLastWeek, strYesterday, strToday, strThisWeek, strSeason);

        _clearTeamTimer();
        mTeamLeaderboardRPC = null;
    }
    /// <summary>
    /// Produces teamId:score entries for a fixed set of 32 teams. Ranked teams fill slots 1 to 32
    /// by rank, and every id from 1 to 32 not seen in the reply is appended with score 0, in id
    /// order. For example, team 5 at rank 1 with 300 and team 2 at rank 2 with 100 give
    /// "5:300,2:100,1:0,3:0,4:0,6:0," and so on up to "32:0". Returns an empty string when there is
    /// no "teamScores" key.
    /// </summary>
    private string _processHashedTeamResult(Hashtable _toProcess)
    {
        string retString = string.Empty;
        if (_toProcess.ContainsKey("teamScores"))
        {
            ArrayList entriesArray = (ArrayList)_toProcess["teamScores"];

            ArrayList entryListUnsorted = new ArrayList();
            for (int i = 0; i < 32; i++)
            {
                entryListUnsorted.Add(" ");
            }

            ArrayList entriesArrayComplete = new ArrayList(32);
            for (int j = 0; j < 32; j++)
            {
                entriesArrayComplete.Add(string.Format("{0}", j + 1));
            }

            for (int i = 0; i < entriesArray.Count; i++)
            {
                Hashtable entryObject = (Hashtable)entriesArray[i];
                int entryId = Convert.ToInt32(entryObject["teamId"]);
                if (entryId <= 0)
                    continue;
                int entryRank = Convert.ToInt32(entryObject["rank"]);

                // Ids are kept as strings, so ArrayList.Remove matches by string equality and an
                // id outside 1 to 32 removes nothing. A listed team whose rank falls outside 1 to
                // 32 is left out of the ranked part and also out of the zero-score tail.
                entriesArrayComplete.Remove(entryId.ToString());

                // Convert the rank to an array value - array value 0 is rank 1
                int rankIndex = entryRank - 1;
                if (rankIndex >= 0 && rankIndex < entryListUnsorted.Count)
                {
                    entryListUnsorted[rankIndex] = string.Format("{0}:{1}", entryId.ToString(), Convert.ToString(entryObject["score"]));
                }
            }

            ArrayList sortedArray = new ArrayList();
            for (int i = 0; i < entryListUnsorted.Count; i++)
            {
                if (Convert.ToString(entryListUnsorted[i]) == " ")
                    continue;
                sortedArray.Add(entryListUnsorted[i]);
            }
            
            // Add teams to end without score:
            for (int i = 0; i < entriesArrayComplete.Count; i++)
            {
                sortedArray.Add(String.Format("{0}:0", entriesArrayComplete[i]));
            }
            retString = string.Join(",", sortedArray.ToArray(typeof(string)) as string[]);
        }
        return retString;
    }

    /// <summary>
    /// Acts only while the retry timer exists. It stops the timer and drops the request, so Update
    /// no longer pumps it and a new GetPersonalLeaderboard can start.
    /// </summary>
    public void ClearPersonalLeaderboard()
    {
        Debug.Log("Clearing Personal Leaderboard request");
        if (timerPersonalRPC != null)
        {
            Debug.Log("Clearing Personal Leaderboard request: Timer Stopped");
            _clearPersonalTimer();

            if (mPersonalLeaderboardRPC != null)
            {
                Debug.Log("Clearing Personal Leaderboard request: Request Stopped");
                mPersonalLeaderboardRPC = null;
            }
        }
    }
    /// <summary>
    /// Team counterpart of ClearPersonalLeaderboard, with the same condition on the timer.
    /// </summary>
    public void ClearTeamLeaderboard()
    {
        Debug.Log("Clearing Team Leaderboard request");
        if (timerTeamRPC != null)
        {
            Debug.Log("Clearing Team Leaderboard request: Timer Stopped");
            _clearTeamTimer();

            if (mTeamLeaderboardRPC != null)
            {
                Debug.Log("Clearing Team Leaderboard request: Request Stopped");
                mTeamLeaderboardRPC = null;
            }
        }
    }

}
