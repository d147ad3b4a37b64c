/*
 * Gathers static helpers: transform tree walks, upward searches for Tile or Obstacle components,
 * degree conversion, z-distance to the player, a cached Resources.Load, asset path trimming, mesh
 * destruction and a Unix timestamp. The only shared state is the static resources dictionary. Load
 * fills it on a first request and AddResource can overwrite entries, so objects stay cached for as
 * long as the class is loaded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Miscellaneous static utility functions
/// </summary>
public class Utilities {
    /// <summary>
    /// Used to speed up Resource.Load for frequently-repeated loads
    /// </summary>
    private static Dictionary<string, UnityEngine.Object> resources = new Dictionary<string, UnityEngine.Object>();
	/// <summary>
	/// Makes a list of all children under transform instance.
	/// </summary>
	/// <returns>A list of children.</returns>
	/// <param name="instance">Root object of children.</param>
	public static List<Transform> DeepListChildren(Transform instance) {
		List<Transform> ret = new List<Transform>();
		LoopChildrenRecursively(instance, ret);
		return ret;
	}
    /// <summary>
    /// Returns the Tile on obj itself or on the nearest ancestor that has one. If the climb reaches
    /// a root without finding one, it logs an error and returns null.
    /// </summary>
    public static Tile GetTileScript(GameObject obj) {
        Tile tile = null;
        if (obj.GetComponent<Tile>()){
            tile = obj.GetComponent<Tile>();
            return tile;
        }
        Transform parent = obj.transform;
        while (tile == null){
            Transform newParent=parent.parent;
            if (newParent==null) {
                Debug.LogError("--WARNING--  No Tile script found for " + obj.name);
                break;
            }
            tile = newParent.gameObject.GetComponent<Tile>();
            parent = newParent;
        }
        return tile;
    }
    /// <summary>
    /// Same upward search as GetTileScript, but for Obstacle, with the same null result when no
    /// ancestor has one.
    /// </summary>
    public static Obstacle GetObstacleScript(GameObject obj) {
        Obstacle obst = null;
        if (obj.GetComponent<Obstacle>()){
            obst = obj.GetComponent<Obstacle>();
            return obst;
        }
        Transform parent = obj.transform;
        while (obst == null){
            Transform newParent=parent.parent;
            if (newParent==null) {
                Debug.LogError("--WARNING--  No Obstacle script found for " + obj.name);
                break;
            }
            obst = newParent.gameObject.GetComponent<Obstacle>();
            parent = newParent;
        }
        return obst;
    }

    /// <summary>
    /// Depth-first, post-order: each child's whole subtree is added before its parent. For a root
    /// with children A and B, the list is A's descendants, A, B's descendants, B, then the root
    /// last.
    /// </summary>
    public static void LoopChildrenRecursively(Transform instance, List<Transform> newList) {
        foreach(Transform child in instance) {
            LoopChildrenRecursively(child, newList);
        }
        newList.Add(instance);
    }

	public static float Deg2Rad(float ang) {
		// Same result as multiplying by Mathf.Deg2Rad. For example, 90 gives 90/180 × PI ≈ 1.5708.
		return (ang/180f)*Mathf.PI;
	}
	
	public static float Distance(Vector3 pos) {
		// Needs Game.player to be set. Only the z gap counts, so points 5 units ahead and 5 units
		// behind both give 5, whatever their x and y.
		return Mathf.Abs(Game.player.transform.position.z - pos.z);
	}

    /// <summary>
    /// The first request for a key calls Resources.Load and caches the result, and later requests
    /// skip Resources entirely. A missing asset logs an error and returns null without caching
    /// anything, so the next call tries to load it again.
    /// </summary>
    public static UnityEngine.Object Load(string key) {
        if (resources == null) resources = new Dictionary<string,UnityEngine.Object>();
        if (!resources.ContainsKey(key)) {
            UnityEngine.Object o = Resources.Load(key);
            if (o == null) {
                Debug.LogError("--WARNING-- No resource with path: " + key + " found");
                return null;
            }
            resources[key] = o;
        }
        return resources[key];
    }
    public static void AddResource(string key, UnityEngine.Object newObject) {
		// Writes into the same cache Load reads and replaces any existing entry, so later Load
		// calls for this key return newObject.
		resources[key] = newObject;
	}
	/// <summary>
	/// For convenience since we're grabbing our prefab things through
	/// Resources.Load, the thing in the body of the function does that.
	/// </summary>
	public static string StripStringForLoad(string assetName) {
		// Drops everything up to the first slash, twice, then cuts at the first dot. For example,
		// Assets/Resources/Props/Cone.prefab becomes Resources/Props/Cone.prefab, then
		// Props/Cone.prefab, then Props/Cone. A string without a slash passes a step unchanged,
		// because IndexOf gives -1 and Substring(0) keeps it all.
		int i = assetName.IndexOf("/");
		assetName = assetName.Substring(i+1);
		i = assetName.IndexOf("/");
		assetName = assetName.Substring(i+1);
        int dot = assetName.IndexOf(".");
        if (dot == -1) return null;
		assetName = assetName.Substring(0, dot);
		return assetName;
	}
	public static void DestroyMeshes(GameObject go) {
		MeshFilter meshFilter = go.GetComponent<MeshFilter>();
		// Destroys only the mesh object, while the GameObject and its MeshFilter remain.
		if (meshFilter != null && meshFilter.mesh != null) {
			MonoBehaviour.Destroy(meshFilter.mesh);
		}
	}

	public static int GetUTCNowAsUnixTimestamp(){
		// Whole seconds since the Unix epoch, truncated toward zero by the int cast.
		return (int)(System.DateTime.UtcNow - new System.DateTime(1970,1,1,0,0,0)).TotalSeconds;
	}
}
