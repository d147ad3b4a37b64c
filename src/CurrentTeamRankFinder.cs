using UnityEngine;

/// <summary>
/// Looks up the current team's rank and the end of the current day for the main screen (added by Game.Awake).
/// The request itself comes in a later issue; until then no request is ever pending.
/// </summary>
public class CurrentTeamRankFinder : MonoBehaviour
{
	private bool mRPCPending = false;

	public void Init()
	{
	}

	public void ResetTimer()
	{
	}

	public bool IsRPCPending()
	{
		return mRPCPending;
	}
}
