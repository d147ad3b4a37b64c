/*
 * A background tile that takes its length from a child named TileEnd, and that moves between
 * Game.background's active transform and its pool when activated or deactivated.
 */
using UnityEngine;

public class BGTile : MonoBehaviour {
	
	public eTileSet			mTileSet;
	public eTileSet			mNextSet;
	
	public bool				mIn			= false;
	public bool				mOut		= false;
	
	float					tileSize;

	// Use this for initialization
	void Awake () {
		
		// configure the tile size
		tileSize = 20.0f;
		
		Transform tileEnd = transform.Find("TileEnd");
		if(tileEnd)
		{
			// TileEnd's local z becomes the length; without that child the length stays 20.
			tileSize = tileEnd.localPosition.z;
		}
	}
	
	public void Activate()
	{
		transform.parent = Game.background.backgroundTransform;
		
		gameObject.SetActive(true);
	}
	
	public void Deactivate()
	{
		transform.position = new Vector3(0, 0, -1000);
		transform.parent = Game.background.backgroundPool;
		
		gameObject.SetActive(false);
	}
	
	public float GetTileSize()
	{
		return tileSize;
	}
	
}
