using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Looks up the current team's rank among today's team scores and the end of the server's day for the main
/// screen (added by Game.Awake). The first request goes out when the timer started by Init runs out; a request
/// without a reply is sent again each time the timer runs out.
/// </summary>
public class CurrentTeamRankFinder : MonoBehaviour
{
	private const float RequestDelayS = 5f;

	private bool mRPCPending = false;
	private RpcCaller mRpcCaller;
	private InGameTimer mTimer;

	private void Awake()
	{
		mTimer = new InGameTimer(RequestDelayS, ResetTimer);
	}

	public void Init()
	{
		if (!Game.gameTimers.Contains(mTimer))
		{
			Game.gameTimers.Add(mTimer);
		}
		mTimer.Reset();
	}

	// Asks now (the team changed, a panel closed or the day ended) and restarts the retry timer.
	public void ResetTimer()
	{
		mRpcCaller = new RpcCaller();
		mRpcCaller.SetFunction("getTeamScoreDaily");
		mRpcCaller.AddParameter("daysAgo", "0");
		mRpcCaller.sendRequest();
		mRPCPending = true;
		mTimer.Reset();
	}

	public bool IsRPCPending()
	{
		return mRPCPending;
	}

	private void Update()
	{
		if (mRpcCaller == null || !mRpcCaller.Update())
		{
			return;
		}
		Hashtable content = mRpcCaller.mContent;
		mRpcCaller = null;
		mRPCPending = false;
		mTimer.Stop();
		if (content.Count > 0)
		{
			int rank = 0;
			foreach (Hashtable entry in (ArrayList)content["teamScores"])
			{
				if (Convert.ToInt32(entry["teamId"]) == Game.profile.GetTeam())
				{
					rank = Convert.ToInt32(entry["rank"]);
				}
			}
			Game.profile.SetCurrentTeamRank(rank);
			// The server's day ends at its midnight (UTC); the offset turns server seconds into this clock's.
			int offset = Game.profile.GetClientServerGmtTimeOffset();
			int serverNow = Utilities.GetUTCNowAsUnixTimestamp() - offset;
			Game.profile.SetCurrentEndOfDayTimestamp(new DateTime(1970, 1, 1).AddSeconds((serverNow / GameConfig.SOLLEVIA_DAY_LENGTH + 1) * GameConfig.SOLLEVIA_DAY_LENGTH + offset));
			if (Game.ui != null)
			{
				Game.ui.UpdateScoreAndRankAndCounter();
			}
		}
	}
}
