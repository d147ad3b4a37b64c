/*
 * Builds an endless track from a pool of tile GameObjects, adding tiles at the far end and
 * recycling those the player has passed. Awake fixes a repeating cycle of tile sets and prepares
 * the pool. NewGame resets all state and places the first tile. After that, UpdateTrack is called
 * from outside during gameplay: it appends a tile while the far end is within view distance,
 * tracks the tile under the player, cleans up passed tiles and advances the timers. Lane shifts
 * and set transitions run as two small state machines that move the lane the tiles are placed in
 * and keep Game.background in step.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class TrackManager : MonoBehaviour
{

	/// <summary>
	/// Lifecycle of one lane shift: Pending means a shifting tile is chosen but not placed,
	/// TileQueued means it is on the track, PlayerInTransition means the player is on it, and
	/// LaneShifted means the player has left it. IsLaneShifting relies on this declaration order.
	/// </summary>
	public enum eLaneShiftMode
	{
		LaneShiftNone,
		LaneShiftPending,
		LaneShiftTileQueued,
		LaneShiftPlayerInTransition,
		LaneShifted
	};

	public enum eSetTransition
	{
		TransitionNone,
		TransitionInQueued,
		TransitionOutPending,
		TransitionOutQueued,
		Transitioning,
		TransitionComplete
	};

	private bool	isReady			= false;
	
	private eLaneShiftMode	mLaneShift			= eLaneShiftMode.LaneShiftNone;
	private eSetTransition	mTransition			= eSetTransition.TransitionNone;
	
	/// <summary>
	/// Counted in lanes, not world units; for example, with a lane width of 2.5, a center of 2
	/// places tiles at x = 5.
	/// </summary>
	private int 			mTilePlacementCenter;		// Center of the path. useful for tile shifting
	private int 			mPlayerPlacementCenter;		// Center of the player. Used for making sure things such as side tile placement is safe for the player
	private int				mCurrentLaneShiftAmount;	// the lane the player should be looking for
	private int				mPendingLaneShiftAmount;	// the shift that hasn't happen yet, but is prepared for placement
	private int				mNumTilesAdded;				// total number of tiles upon the path
	/// <summary>
	/// Adds speed times deltaTime in MoveTrack and is reset to zero by AddFirstTile.
	/// </summary>
	private float			mDistance;

	private GameObject	mLaneShiftTile			= null;
	private GameObject	mTransitionInTile		= null;
	private GameObject	mTransitionOutTile		= null;

	/// <summary>
	/// Static, so shared by every TrackManager. It holds the tiles now placed on the track and is
	/// searched by SetTrackEnd, GetCurrentTile and CleanTrack.
	/// </summary>
	public static List<GameObject> activeTiles = new List<GameObject>(); 
	/// <summary>
	/// The tile pool built by GeneratePools; tiles[0] is the first tile of a run that is not a
	/// tutorial.
	/// </summary>
	public static List<GameObject> tiles = new List<GameObject>();

	public static List<GameObject> transitionInPool = new List<GameObject>();
	public static List<GameObject> transitionOutPool = new List<GameObject>();

	public GameObject trackPiece;	//game object which holds the track addition
	public Transform LastObstacle;
	public Transform tilePoolTransform;
	public Transform transitionPoolTransform;
	public Transform tempItemTransform;

	/// <summary>
	/// The z of the far edge of the furthest placed tile, recomputed by SetTrackEnd and compared
	/// with the background's end before a set transition starts.
	/// </summary>
	public float zEndOfTrack = 20.0f;

	private float mTilePlacementPosZ;

	public float tileSetTimer = GameConfig.sTileSetTimer;
	public int tileSetIndex = 0;
	public eTileSet currentSet;
	public eTileSet previousSet;
	public eTileSet nextSet;

	private eTileSet transitionCheckSet;

	/// <summary>
	/// Counts down only while no shift is in progress and the current set allows shifts; once it
	/// drops below zero, GetAppropriateRandomTile prefers a shifting tile.
	/// </summary>
	public float mLaneShiftTimer = GameConfig.sLaneShiftTimer;

	public List<eTileSet> mSetOrder;

	/// <summary>
	/// Restarted whenever a UseWhenInvulnerability tile is placed; while it is active, those tiles
	/// are filtered out of random selection.
	/// </summary>
	public static InGameTimer		invulnerabilityTileCoolDown		= new InGameTimer(GameConfig.sInvulnerabilityTileCooldown);

	/// <summary>
	/// The set order repeats through ChangeSet's modulo, and tileSetIndex starts at 0, so the first
	/// change moves to HalfTime. The pools must exist before NewGame reads tiles[0].
	/// </summary>
	void Awake()
	{
		var setOrder = new List<eTileSet>();
		setOrder.Add(eTileSet.GameTile);
		setOrder.Add(eTileSet.HalfTime);
		setOrder.Add(eTileSet.OpenField);
		setOrder.Add(eTileSet.GameTile);
		setOrder.Add(eTileSet.ParkingLot);
		mSetOrder = setOrder;
		GeneratePools();
	}

	void Start() {
		isReady = true;
	}

	void GeneratePools()
	{
		tiles.Clear();
		List<TrackItem> spawnedItems = new List<TrackItem>();

		if (GameObject.Find("GameLoader")!=null && GameObject.Find("GameLoader").GetComponent<LoadGame>().loadTilesFromXML) {
				
			tilePoolTransform = GameObject.Find("tilePool").transform;
			
			if(tilePoolTransform == null)
			{
					Debug.LogError("--FATAL ERROR-- no tilePool Transform found");
					return;	//no tiles, no generation
			}
			tiles = XMLUtility.ReloadTilesFromXML();
		
			} else if ((GameObject.Find("tilePool"))) {
			
			tilePoolTransform = GameObject.Find("tilePool").transform;
			
			foreach (Transform tile in tilePoolTransform) {
				tiles.Add(tile.gameObject);
			}
		
		} else {
			print("FATAL ERROR! Cannot find the tile pool in the scene, expecting a list of game objects called tilePool");
		}

		// Every tile is switched on and the TrackItem of each direct child is collected (nested
		// grandchildren are not). All Init calls run before any tile is deactivated, and the pool
		// is then moved far out of view.
		foreach (GameObject tile in tiles) {
			tile.SetActive (true);
			foreach (Transform child in tile.transform) {
				if (child.GetComponent<TrackItem>()) {
					spawnedItems.Add (child.GetComponent<TrackItem>());
				}
			}	
		}
		
		foreach (TrackItem t in spawnedItems)
		{
				t.Init();
		}
		
		foreach (GameObject tile in tiles) {
			tile.GetComponent<Tile>().Deactivate ();
		}

		tilePoolTransform.position = new Vector3(0, 0, -1000);
		tempItemTransform = GameObject.Find("tempItems").transform;
	}
	
	/// <summary>
	/// Runs only in the gamePlay state. At most one tile is added per call, and the current tile is
	/// read after any addition and before cleanup.
	/// </summary>
	public void UpdateTrack() {
		if (!Game.GameStateIs (GameState.gamePlay)) {
			return;
		}

		// For example, with a view distance of 100 and a far edge at 95, a tile is added. While
		// flying, track is added only when endFlight is below 40. Above 40, SetTrackEnd reports
		// viewDistance + 1, which also blocks additions.
		if (SetTrackEnd() <= Game.viewDistance) {
			
			if(!Game.run.IsFlying() || (Game.run.IsFlying() && Game.run.endFlight<40)) //don't add track when about to be done flying
			{
				AddMoreTrack();
			}
		}
			
		HandleCurrentTile(GetCurrentTile ());
		CleanTrack();
		UpdateTimers ();
	}

	/// <summary>
	/// Tile sources in order of priority: the tutorial, then a pending lane shift tile, then the
	/// next step of a set transition, then a random filtered tile.
	/// </summary>
	void AddMoreTrack()
	{
		if (Game.tutorial.IsActive()) {

			AddTrack(Game.tutorial.GetNextTile());

		} else if ((mLaneShift == eLaneShiftMode.LaneShiftPending ) && mLaneShiftTile != null) {
			AddTrack(mLaneShiftTile);
		} else if (mTransition != eSetTransition.TransitionNone) {
			DetermineTransitionTile();
		} else {
			GameObject tile = GetAppropriateRandomTile();
			if (tile != null)
			{
				AddTrack(tile);
			}
		}
	}

	void UpdateTimers()
	{
		invulnerabilityTileCoolDown.Update ();

		tileSetTimer -= Time.deltaTime;
		if (tileSetTimer < 0)
		{
			ChangeSet();
		}
		if (IsLaneShifting() == false && CanTileSetLaneShift (currentSet)) {
			mLaneShiftTimer -= Time.deltaTime;
		}
	}

	/// <summary>
	/// With five sets, index 4 becomes 5 % 5 = 0, which wraps back to GameTile. currentSet is not
	/// changed here; it changes only when the in-transition tile is handled in
	/// DetermineTransitionTile.
	/// </summary>
	void ChangeSet()
	{
		tileSetIndex++;
		tileSetIndex = tileSetIndex%mSetOrder.Count;
		previousSet = currentSet;
		nextSet = mSetOrder[tileSetIndex];

		Game.background.SetTransitionTiles();

		tileSetTimer = GameConfig.sTileSetTimer;
		mTransition = eSetTransition.TransitionOutPending;
	}

	/// <summary>
	/// Picks the active tile with the greatest z and uses its mTileEnd as both LastObstacle and the
	/// new end. With no active tiles it returns viewDistance and leaves zEndOfTrack untouched.
	/// AddTrack also uses the result as the z at which to place a tile.
	/// </summary>
	float SetTrackEnd()
	{
		GameObject lastObj = null;
		if (activeTiles.Count < 1)
					return Game.viewDistance;

		lastObj = activeTiles[0];
		foreach (GameObject obj in activeTiles) {
			if (obj.transform.position.z > lastObj.transform.position.z)
					lastObj = obj;
		}

		Transform tileEnd = lastObj.GetComponent<Tile>().mTileEnd.transform;
		LastObstacle = tileEnd;
		float end = tileEnd.position.z;
		
		if(Game.run.IsFlying() && Game.run.endFlight>40) //player is coming down to ground, aka end of flying
		{
			zEndOfTrack = Game.viewDistance +1;
		}
		else if (end > Game.viewDistance) {
			zEndOfTrack = end;
		} else {
			zEndOfTrack = end;
		}
	
		return zEndOfTrack;
	}

	/// <summary>
	/// Once the out-pending conditions hold, the recursive calls run through OutQueued and InQueued
	/// in the same call, so the out and in tiles are appended back to back. If the background has
	/// not caught up, nothing is added on that call.
	/// </summary>
	void DetermineTransitionTile()
	{
		switch(mTransition)
		{

			// While a shift is in progress, a football powerup exists or the player flies, a normal
			// tile is added so the track keeps growing; the transition waits until none holds and
			// the background has caught up.
			case eSetTransition.TransitionOutPending:
				if (IsLaneShifting() || GameObject.Find("powerup/football")!=null || Game.run.IsFlying()) {
					AddTrack(GetAppropriateRandomTile());
					break;
				} else if (zEndOfTrack <= Game.background.GetTrackEnd() && IsLaneShifting() == false && GameObject.Find("powerup/football")==null && Game.run.IsFlying()==false)
				{
					mTransition = eSetTransition.TransitionOutQueued;
					DetermineTransitionTile();
				} 
				break;
			case eSetTransition.TransitionOutQueued:
				// A null tile is skipped, but the state still advances, so a missing transition
				// tile does not stall the set change.
				if (mTransitionOutTile != null) {
					AddTransition(mTransitionOutTile);
				}
				mTransitionOutTile = null;
				mTransition = eSetTransition.TransitionInQueued;
				DetermineTransitionTile();
				
				break;
			case eSetTransition.TransitionInQueued:
				if (mTransitionInTile != null) {
					AddTransition(mTransitionInTile);
				}
				mTransitionInTile = null;
				// The set switches only after the in tile is placed, so random tiles from here on
				// match the new set.
				currentSet = nextSet;
				mTransition = eSetTransition.TransitionNone;
				break;
			default:
				break;
				
		}
	}
	
	/// <summary>
	/// The predicates return true for tiles that RemoveAll should drop. A tile stays only while the
	/// run speed lies within its inclusive minSpeed to maxSpeed range.
	/// </summary>
	static bool PredicateTileSpeed(GameObject obj)
	{
		if (Game.run.mSpeed < obj.GetComponent<Tile>().minSpeed) {
			return true;
		}
		if (Game.run.mSpeed > obj.GetComponent<Tile>().maxSpeed) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Static, so it reads state through Game.track. Non-shifting tiles always pass. If
	/// sMaxLaneShift were 2, a pending total of 2 plus a tile shift of +1 gives 3, and the tile is
	/// dropped.
	/// </summary>
	static bool PredicateTileShift(GameObject obj)
	{
		int laneShiftAmount = obj.GetComponent<Tile>().laneShiftAmount;
		if (laneShiftAmount != 0) {
			if (Game.track.GetNumTilesPlaced () < 5) {//no lane shifts before 5 tiles are placed (first tree)
				return true;
			}
			if (GameObject.Find("powerup/football"))
			{
				return true;
			}
			if (Game.track.IsLaneShifting())//we only put one lane shift tile at a time in the track
			{
				return true;
			}

			if(Game.track.mPendingLaneShiftAmount + laneShiftAmount > GameConfig.sMaxLaneShift ||Game.track.mPendingLaneShiftAmount + laneShiftAmount < GameConfig.sMinLaneShift ) //no lane shifts allowd to the world that takes us 3 shifts away off the centre rail
			{
				return true;
			}
		}
		return false;

	}

	/// <summary>
	/// Keeps tiles of the current set plus tiles marked All.
	/// </summary>
	static bool PredicateTileSet(GameObject obj)
	{
		if (obj.GetComponent<Tile>().mTileSet != Game.track.currentSet && obj.GetComponent<Tile>().mTileSet != eTileSet.All) {
			return true;
		}
		return false;
	}

	static bool PredicateInvulnerabilitySelection(GameObject obj)
	{
		if (obj.GetComponent<Tile>().UseWhenInvulnerability) {
			return true;
		}
		return false;
	}


	/// <summary>
	/// When a shift is pending, that same tile is returned and the filters are skipped. Otherwise
	/// the tile is drawn uniformly from the filtered pool and may be swapped for a shifting tile
	/// when the shift timer has expired.
	/// </summary>
	GameObject GetAppropriateRandomTile()
	{
		if (mLaneShift == eLaneShiftMode.LaneShiftPending)
		{	mLaneShiftTimer = GameConfig.sLaneShiftTimer;	//we are adding a lane shift tile so reset the timer
			return mLaneShiftTile;
		}
		
		List<GameObject>	appropriateTiles	= new List<GameObject>();
		 
		appropriateTiles.AddRange(tiles);
		// A GameObject can stand in only one place, so tiles already on the track are excluded.
		appropriateTiles.RemoveAll(i => activeTiles.Contains(i));

		//remove those which don't meet the speed requirements
		appropriateTiles.RemoveAll (PredicateTileSpeed);
		
		//restrict which ones are able to lane shift
		appropriateTiles.RemoveAll (PredicateTileShift);

		//only give non-transition items that match the current set
		appropriateTiles.RemoveAll (PredicateTileSet);

		if (invulnerabilityTileCoolDown.IsActive()) {
			appropriateTiles.RemoveAll(PredicateInvulnerabilitySelection);
		}

		// This fallback returns null when every pool tile is already active; AddMoreTrack checks
		// for that before adding.
		if (appropriateTiles.Count == 0) {
			Debug.LogError ("FATAL ERROR! There are no appropriate tiles to choose from. INAPPROPRIATE!");
			// Falls back to the first pool tile not on the track so track generation does not stop.
			return tiles.Find(i => !activeTiles.Contains(i));
		}

		int index = Random.Range(0, appropriateTiles.Count);
		GameObject selectedTile = appropriateTiles[index];

		if (mLaneShiftTimer < 0 && !IsLaneShifting ()) {
			List<GameObject> laneShiftTiles = new List<GameObject>();

			foreach(GameObject tile in appropriateTiles)

			{
				if(tile.GetComponent<Tile>().laneShiftAmount != 0)

				{
					laneShiftTiles.Add(tile);
				}
			}

			if(laneShiftTiles.Count>0){
				mLaneShiftTimer = GameConfig.sLaneShiftTimer;	//we are adding a lane shift tile so reset the timer

				index = Random.Range(0, laneShiftTiles.Count);
				selectedTile = laneShiftTiles[index];
			}
		}

		Tile tileClass = selectedTile.GetComponent<Tile>();

		// A shifting tile, whether drawn at random or by the timer, starts the shift here.
		// AddTrack then recognises it as mLaneShiftTile and moves the state to TileQueued.
		if (tileClass.laneShiftAmount != 0) {
			mLaneShift = eLaneShiftMode.LaneShiftPending;
			mLaneShiftTile = selectedTile;
			mPendingLaneShiftAmount += tileClass.laneShiftAmount;


			// ok we need to set the the new tiles as a lane shift tiles, with the number based on the lane shift number
			// also need to get tile angles correct.
			Game.background.SetTileShiftUpcoming(tileClass.laneShiftAmount); //set the background to be in lane a certain amount


			appropriateTiles.Remove(selectedTile);
			index = Random.Range(0, appropriateTiles.Count);
		}
		
		return selectedTile;
	}

	/// <summary>
	/// The tile is placed at the current lane center and at the current far end, so tiles abut. For
	/// a shifting tile, the center moves only after placement, so the shifting tile sits in the old
	/// lane and the next tile lands in the new one.
	/// </summary>
	void AddTrack(GameObject _objToSet)
	{
		Tile _objTileToSet = _objToSet.GetComponent<Tile>();
		if (_objTileToSet.UseWhenInvulnerability) {
			invulnerabilityTileCoolDown.Reset();
		}
		
		_objToSet.transform.position = new Vector3(GetLaneCenterPosition(), 0, SetTrackEnd ());
		_objTileToSet.Activate();
		activeTiles.Add (_objToSet);
		
		if (_objToSet == mLaneShiftTile && mLaneShift == eLaneShiftMode.LaneShiftPending) {
			Game.background.AddShiftTileMarkers (mLaneShiftTile);
			mLaneShiftTile = null;
			mLaneShift = eLaneShiftMode.LaneShiftTileQueued;

			// we need to shift the track tile coordinate 
			mCurrentLaneShiftAmount				= _objTileToSet.laneShiftAmount;
			mTilePlacementCenter += mCurrentLaneShiftAmount;
			Game.background.SetTileShift (_objTileToSet.laneShiftAmount , GetTileLength(_objToSet)); 
		}
		mNumTilesAdded++; //increment number of tiles added for the tile counter
	}

	/// <summary>
	/// The tile's laneShiftAmount is overwritten with minus the center, so the transition leads the
	/// path back to lane 0. For example, a center of 2 gives a shift of -2 and a new center of 0,
	/// and the pending total also drops by 2. The overwrite stays on the pooled tile.
	/// </summary>
	void AddTransition(GameObject _objToSet)
	{
		Tile _objTileToSet = _objToSet.GetComponent<Tile>();
		
		_objToSet.GetComponent<Tile>().laneShiftAmount				= -mTilePlacementCenter;

		activeTiles.Add (_objToSet);

		Game.background.AddBGTileAtEnd (_objToSet);
		_objTileToSet.Activate();
		
		//go back towards center
		mLaneShift = eLaneShiftMode.LaneShiftTileQueued;
		mPendingLaneShiftAmount += _objTileToSet.laneShiftAmount;
		mCurrentLaneShiftAmount = _objTileToSet.laneShiftAmount;
		mTilePlacementCenter += mCurrentLaneShiftAmount;
		Game.background.SetTileShift (_objTileToSet.laneShiftAmount, GetTileLength(_objToSet));

		mNumTilesAdded++; //increment number of tiles added for the tile counter
	}
	
	/// <summary>
	/// Passed tiles are collected first and removed afterwards, because removing from activeTiles
	/// while enumerating it would throw. Transition tiles, which carry a BGTile, go back to the
	/// background's pool instead of the tile pool. Temporary items behind z -20 that are not pooled
	/// are destroyed.
	/// </summary>
	void CleanTrack()
	{
		List<GameObject> tilesToReplace = new List<GameObject>();
		foreach (GameObject tile in activeTiles)
		{
			if (CheckActiveTilePassed(tile))
			{
				tilesToReplace.Add(tile);

			}
		}
		
		foreach (GameObject tile in tilesToReplace) {

			tile.transform.parent = tilePoolTransform;
			activeTiles.Remove(tile);
			tile.GetComponent<Tile>().Deactivate();
			
			if (IsTransitionTile(tile))
			{
				tile.transform.parent = Game.background.transitionPoolTransform;
			}
		}

		List<Transform> toDestroy = new List<Transform>();

		foreach(Transform child in tempItemTransform)
		{
			if (child.position.z < -20 && !ItemPools.IsPooled(child.gameObject))
			{
				Utilities.DestroyMeshes(child.gameObject);
				toDestroy.Add (child);
			}

		}

		toDestroy.ForEach(child=>Destroy(child.gameObject));

	}

	/// <summary>
	/// A shifting tile or a BGTile under the player starts the player transition, and the guard
	/// moves mPlayerPlacementCenter only once, on entry. For example, with a center of 0 and a
	/// shift of +1, the center becomes 1 on entry. Reaching a plain tile, or no tile, ends the
	/// shift.
	/// </summary>
	void HandleCurrentTile(GameObject tile)
	{
		if (tile == null) {
			if (mLaneShift == eLaneShiftMode.LaneShiftPlayerInTransition) {
				mCurrentLaneShiftAmount = 0;
				mLaneShift = eLaneShiftMode.LaneShifted;
			}
			return;
		}
		
		if (tile.GetComponent<Tile>().laneShiftAmount != 0 || tile.GetComponent<BGTile>()) {

			if (mLaneShift != eLaneShiftMode.LaneShiftPlayerInTransition) {
				mPlayerPlacementCenter += mCurrentLaneShiftAmount;
			}
			mLaneShift = eLaneShiftMode.LaneShiftPlayerInTransition;
		} else {
			if (mLaneShift == eLaneShiftMode.LaneShiftPlayerInTransition) {
				mCurrentLaneShiftAmount = 0;
				
				mLaneShift = eLaneShiftMode.LaneShifted;
			}
		}
	}
	
	// Transition
	
	public bool IsTransitionTile(GameObject tile)
	{
		return tile.GetComponent<BGTile>() != null;
	}
	
	/// <summary>
	/// In the tunnel sets the lane shift timer never counts down.
	/// </summary>
	bool CanTileSetLaneShift(eTileSet tileSet)
	{
		if (tileSet == eTileSet.Tunnel || tileSet == eTileSet.TunnelB) {
			return false;
		}
		return true;
	}
	
	// Util
	
	bool CheckIfLaneShifted()
	{
		return (mTilePlacementCenter != 0);
	}
	
	/// <summary>
	/// If several tiles match, the last one in list order wins; if none match, it returns null.
	/// </summary>
	public GameObject GetCurrentTile()
	{
		GameObject tile = null;
		foreach (GameObject obj in activeTiles) {
			if (IsCurrentTile (obj)) {
				tile = obj;
			}
		}
		return tile;
	}
	
	/// <summary>
	/// A tile is current when its span from z up to z plus its length covers 0. For example, a tile
	/// at -5 with length 20 covers -5 to 15.
	/// </summary>
	bool IsCurrentTile(GameObject tile)
	{
		if(tile.transform.position.z <=0 ) {
			if ((tile.transform.position.z + GetTileLength(tile)) > 0 ) {
				return true;
			}
		}
		return false;
	}
			
	/// <summary>
	/// A tile counts as passed once its far edge is behind the cleanup z.
	/// </summary>
	bool CheckActiveTilePassed(GameObject tile)
	{
		if ((tile.transform.position.z + GetTileLength(tile)) < GetCleanPos()) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Moves the world root opposite to the player's local z, so the player stays near world z 0,
	/// which IsCurrentTile relies on.
	/// </summary>
	public void MoveTrack()
	{
		Game.world.position = new Vector3(0,0,-Game.player.transform.localPosition.z);
		mDistance += (Game.run.GetPlayerSpeed() * Time.deltaTime);
	}

	public float GetDistance()
	{
			return mDistance;
	}
	
	// ----------------------------------------
	// PUBLIC MUTATORS

	public void ClearTrack()
	{
		
		//get the tiles update and destroy things
		for (int i = 0; i < activeTiles.Count; i++) {
			// Tiles are deactivated but not moved back under a pool transform.
			activeTiles[i].GetComponent<Tile>().Deactivate();

		}
		
		//remove bits stuck on the track
		activeTiles.Clear();

		List<GameObject> toDestroy = new List<GameObject>();
		
		foreach(Transform child in tempItemTransform)
		{
			// Unlike CleanTrack, every non-pooled temporary item is destroyed, whatever its
			// position.
			if (!ItemPools.IsPooled(child.gameObject))
			{
				Utilities.DestroyMeshes(child.gameObject);
				toDestroy.Add (child.gameObject);
			}
		}

		toDestroy.ForEach(child=>Destroy(child));
	}
	
	/// <summary>
	/// Clears the track, resets every timer and both state machines, and then places the first
	/// tile. A run that is not a tutorial needs a non-empty pool, because it reads tiles[0].
	/// </summary>
	public void NewGame()
	{
		// reset Track 
		ClearTrack();
		
		zEndOfTrack = 0;
		
		// reset tile set
		tileSetIndex = 0;
		
		mLaneShiftTimer = GameConfig.sLaneShiftTimer;
		tileSetTimer = GameConfig.sTileSetTimer;
		invulnerabilityTileCoolDown.Reset ();
		
		mTransitionInTile  = null;
		mTransitionOutTile = null;
		mTransition = eSetTransition.TransitionNone;
		
		currentSet = eTileSet.GameTile;
		previousSet = currentSet;
		nextSet = currentSet;
		
		// reset Track
		mTilePlacementCenter			= 0;
		mPlayerPlacementCenter			= 0;
		mCurrentLaneShiftAmount			= 0;
		mPendingLaneShiftAmount			= 0;
		mLaneShift						= eLaneShiftMode.LaneShiftNone;
		mTilePlacementPosZ				= Game.viewDistance;
		mNumTilesAdded					= 0;
		if (Game.tutorial.IsActive()) {
			Game.tutorial.ResetTutorialStep();
			AddFirstTile(Game.tutorial.GetNextTile());
		} else {
			AddFirstTile(tiles[0]);
		}
		
	}

	/// <summary>
	/// Places the tile at x 0 and z 4 under Game.world; SetTrackEnd then takes zEndOfTrack from
	/// that tile's end.
	/// </summary>
	public void AddFirstTile(GameObject tile)
	{
			tile.transform.position = new Vector3(0,0,4);
		tile.transform.parent = Game.world;
		tile.GetComponent<Tile>().Activate();
		activeTiles.Add (tile);
		SetTrackEnd ();
		mDistance = 0;
	}

	// ----------------------------------------
	// PUBLIC ANNOYING WEIRD SHITE

	public float GetLaneWidth()
	{
		return GameConfig.sLaneWidth;
	}
	
	public bool IsLaneShifting()
	{
		// In progress from Pending through PlayerInTransition; None and LaneShifted both count as
		// idle.
		return mLaneShift >= eLaneShiftMode.LaneShiftPending && mLaneShift <= eLaneShiftMode.LaneShiftPlayerInTransition;
	}

	/// <summary>
	/// Lets the player move one lane either side of the center. During a positive shift, the lower
	/// bound reaches back to the old lane: a center of 3 after a +2 shift gives 3 - 2 - 1 = 0.
	/// </summary>
	public int GetMinLaneSwitchNumber()
	{
			if (mLaneShift == eLaneShiftMode.LaneShiftPlayerInTransition && mCurrentLaneShiftAmount >0) {
				return mPlayerPlacementCenter - mCurrentLaneShiftAmount-1;
			}
			return mPlayerPlacementCenter-1;
	}

	/// <summary>
	/// The mirror case: a center of -1 after a -2 shift gives -1 + 2 + 1 = 2.
	/// </summary>
	public int GetMaxLaneSwitchNumber()
	{
			if (mLaneShift == eLaneShiftMode.LaneShiftPlayerInTransition && mCurrentLaneShiftAmount <0) {
				return mPlayerPlacementCenter - mCurrentLaneShiftAmount+1;
			}
			return mPlayerPlacementCenter+1;
	}

	public int GetNumTilesPlaced()
	{
		return mNumTilesAdded;
	}

	public float GetTileLength(GameObject _tile)
	{
				// Falls back to 20 when no tile is given.
				return (_tile !=null)? _tile.GetComponent<Tile>().GetTileSize():20.0f;
	}

	//lane shift related methods --
	public bool IsLaneShiftQueued()
	{
		return mLaneShift == eLaneShiftMode.LaneShiftTileQueued;	
	}
	
	public int GetLaneShiftAmount()
	{
		return mCurrentLaneShiftAmount;
	}
	
	public int GetPendingLaneShiftAmount()
	{
		return mPendingLaneShiftAmount;
	}
	
	// Getter that returns the center of the path
	public float GetLaneCenterPosition()
	{
		return mTilePlacementCenter*GetLaneWidth();
	}
	
	public void SetInTile(GameObject inTile)
	{
		mTransitionInTile = inTile;
	}

	public void SetOutTile(GameObject outTile)
	{
		mTransitionOutTile = outTile;
	}
	
	public float GetCleanPos()
	{
		return GameConfig.sTileCleanupPosZ;
	}
	
	public float GetTilePlacementPosZ()
	{
		return mTilePlacementPosZ;
	}

	public bool IsReady()
	{
		return isReady;
	}
}
