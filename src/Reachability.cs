/*
 * Caches internet reachability and asks the platform again at most once every three seconds of
 * real time; the very negative initial time makes the first call query it.
 */
using UnityEngine;

public class Reachability : MonoBehaviour
{
	private static double sNextCheckTimeS = -1000000.0;
	private const double CheckTimeDeltaS = 3.0;
	private static NetworkReachability sReachability;
	
	public static bool
	IsConnected()
	{
		double currTimeInSeconds = Time.realtimeSinceStartup;
		if (currTimeInSeconds >= sNextCheckTimeS)
		{
			sReachability = Application.internetReachability;
			sNextCheckTimeS = currTimeInSeconds + CheckTimeDeltaS;
		}
		return sReachability != NetworkReachability.NotReachable;
	}
}
