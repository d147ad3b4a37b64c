/*
 * Recycles coin and golden-arch pickup objects through static idle and active pools instead of
 * destroying them. CreateGeneric reuses the most recently idled object or instantiates a new one
 * from a resource. It then positions and activates the object and records it as active.
 * DestroyGeneric and DestroyAllGeneric deactivate and unparent objects and move them back to the
 * idle list. mAllObjects records the objects the pools instantiate, and IsPooled checks membership
 * in it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemPools : MonoBehaviour 
{
	static HashSet<GameObject> mAllObjects = new HashSet<GameObject>();

	public static List<GameObject> mPoolIdleCoins = new List<GameObject>();

	public static HashSet<GameObject> mPoolActiveCoins = new HashSet<GameObject>();

	public static List<GameObject> mPoolIdleGoldenArches = new List<GameObject>();
	
	public static HashSet<GameObject> mPoolActiveGoldenArches = new HashSet<GameObject>();

	static GameObject CreateGeneric (List<GameObject> idlePool, HashSet<GameObject> activePool, Vector3 pos, string resource)
	{
		GameObject go = null;
		
		// Idle entries whose object was destroyed elsewhere compare equal to null. They are
		// dropped from the list and from mAllObjects until a live object is found or the list
		// empties.
		while(idlePool.Count > 0)
		{
			go = idlePool[idlePool.Count - 1];
			idlePool.RemoveAt(idlePool.Count - 1);
			
			if (go != null)
				break;
			
			mAllObjects.Remove (go);
		}
		
		if(go == null)
		{
			// use Utilities.Load instead of Resources.Load (ProportionToFatty uses a custom Resources.Load and needs to be accounted for!)
			go = (GameObject)GameObject.Instantiate(((GameObject)Utilities.Load(resource)), pos, Quaternion.identity);				
			mAllObjects.Add(go);	
		}
		
		if (go != null)
		{
			// Reused objects keep their last transform, so position and rotation are set here for
			// both the reused and the new case.
			go.transform.position = pos;
			go.transform.rotation = Quaternion.identity;
			go.SetActive (true);
			
			activePool.Add(go);
		}
		
		return go;
	}

	static void DestroyGeneric (List<GameObject> idlePool, HashSet<GameObject> activePool, GameObject go)
	{
		activePool.Remove(go);
		
		if(go != null)
		{
			idlePool.Add(go);
			go.SetActive(false);
			// Unparenting keeps the idle object from being moved or destroyed along with whatever
			// it was attached to.
			go.transform.parent = null;
		}
		else
		{
			mAllObjects.Remove(go);
		}
	}

	static void DestroyAllGeneric (List<GameObject> idlePool, HashSet<GameObject> activePool)
	{
		// The set is cleared only after the loop, because changing it during the foreach would
		// throw.
		foreach(GameObject go in activePool) 
		{
			if (go != null)
			{
				idlePool.Add(go);
				go.SetActive(false);
				go.transform.parent = null;
			}
		}
		activePool.Clear();
	}

	public static bool IsPooled (GameObject go)
	{
		return mAllObjects.Contains (go);
	}

	public static GameObject CreateCoin (Vector3 pos)
	{
		return CreateGeneric (mPoolIdleCoins, mPoolActiveCoins, pos, "Pickups/Coin");
	}

	public static void DestroyCoin (GameObject coin)
	{
		DestroyGeneric (mPoolIdleCoins, mPoolActiveCoins, coin);
	}

	public static void DestroyAllCoins ()
	{
		DestroyAllGeneric (mPoolIdleCoins, mPoolActiveCoins);
	}
	
	public static GameObject CreateGoldenArch (Vector3 pos)
	{
		return CreateGeneric (mPoolIdleGoldenArches, mPoolActiveGoldenArches, pos, "Pickups/GoldenArches");
	}
	
	public static void DestroyGoldenArch (GameObject goldenArch)
	{
		DestroyGeneric (mPoolIdleGoldenArches, mPoolActiveGoldenArches, goldenArch);
	}
	
	public static void DestroyAllGoldenArches ()
	{
		DestroyAllGeneric (mPoolIdleGoldenArches, mPoolActiveGoldenArches);
	}
}
