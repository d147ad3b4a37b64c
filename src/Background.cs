/*
 * Keeps the scenery beside the running track filled. Tile copies are cloned from scene templates
 * into a pool once. During gameplay, pooled tiles are added at the far end of the strip, and tiles
 * that fall behind are deactivated back into the pool. Tile choice is filtered by the track's
 * current tile set, and transition tiles are picked for the track from the previous and next sets.
 * Side markers are spawned each time the travelled distance grows by 8, cycling one yard marker
 * and two cones. Upcoming lane shifts swap yard markers for directional ones and hold back one
 * side while a special shift marker passes. Awake builds the pools before NewGame lays the opening
 * strip.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Background : MonoBehaviour
{
    /// <summary>
    /// Values index mMarkerPrefabNames, so their order must match the prefab name array built in
    /// Awake.
    /// </summary>
    enum eMarkerType
    {
        Yard,
        Cone,
        YardLeft,
        YardRight,
        //
        Count
    }
    /// <summary>
    /// Set by SetTileShiftUpcoming and returned to Any in UpdateMarkers once a shift countdown runs
    /// out; it only changes which yard prefab is used.
    /// </summary>
    enum eMarkerSelection
    {
        Any,
        LeftOnly,
        RightOnly,
        //
        Count
    }
    //
    private const float sSideMarkerOffset = 1f;
    /// <summary>
    /// Travel distance between marker rows, used both for the opening rows and during play.
    /// </summary>
    private const float sSideMarkerSeparation = 8.0f;
    /// <summary>
    /// One marker in every three is a yard marker; the other two are cones.
    /// </summary>
    private const int   sSideMarkerYardRate = 3;
    /// <summary>
    /// Z position of the first marker row laid by LoadBackground.
    /// </summary>
    private const float sStartGameMarkerApron = 50f;
    /// <summary>
    /// Names of scene objects looked up with GameObject.Find; if one is missing, the matching pool
    /// is not built and an error is logged.
    /// </summary>
    private const string sTemplateName = "backgroundTemplates";
    private const string sTilePoolName = "backgroundTilePool";
    private const string sTransitionPoolName = "bgTileTransitionPool";
    //
    private string[] mMarkerPrefabNames;
    private List<GameObject> mMarkers = new List<GameObject>();
    private float            mLastMarkerDistance;
    private int mNumMarkersPlaced;
    /// <summary>
    /// Countdowns in track distance for a pending special shift marker on each side. A positive
    /// value means that side's regular marker is skipped, and -1 means disarmed.
    /// </summary>
    private float mTileShiftMarkerDistL = -1f;
    private float mTileShiftMarkerDistR = -1f;
    private eMarkerSelection mMarkerSelection;
    //
    public static List<GameObject> activeTiles
        = new List<GameObject>();
    //
    private float tileSize = 20f;
    /// <summary>
    /// Copies made of each template child, so the pool holds this many of every template;
    /// LoadBackground also lays this many tiles at the start.
    /// </summary>
    private int numTiles = 12;
    private List<GameObject> tilePool
        = new List<GameObject>();
    private List<GameObject> transitionPool
        = new List<GameObject>();
    private Transform markerPool;
    private List<GameObject> currentSetTiles
        = new List<GameObject>();
    //
    private eTileSet activeSet;
    private eTileSet previousSet;
    //
    public  float zEndOfTrack = -20f;
    private bool isReady = false;
    private GameObject lastBackgroundTile = null;
    //
    public Transform backgroundPool;
    public Transform backgroundTransform;
    public Transform transitionPoolTransform;
    //
    private bool bMarkersActive = true;

    /// <summary>
    /// Builds the marker prefab name table and both pools; activeTiles is static, so it is replaced
    /// here with a fresh list.
    /// </summary>
    public void Awake()
    {
        backgroundTransform = new GameObject("backgroundTransform").transform;
        backgroundTransform.parent = Game.world;
        mMarkerPrefabNames = new string[] {
            "sideLaneMarkerYard", "sideLaneMarkerCone",
            "sideLaneMarkerYardLeft", "sideLaneMarkerYardRight"
        };
        activeTiles = new List<GameObject>();
        GeneratePools();
    }
    void Start()
    {
        isReady = true;
    }
    public void GeneratePools()
    {
        GenerateBackgroundTilePool();
        GenerateTransitionTilePool();
    }
    /// <summary>
    /// Clones numTiles copies of every direct child of the template object, names them after the
    /// template plus an index (a template X gives X_0 to X_11), and parents them under the pool
    /// object. With three templates the pool holds 36 tiles.
    /// </summary>
    private void GenerateBackgroundTilePool()
    {
        if (!GameObject.Find(sTemplateName) || !GameObject.Find(sTilePoolName))
        {
			Debug.LogError( "--FATAL ERROR!--  unable to find background transforms " + sTemplateName + " " + sTilePoolName );
            return;
        }
        backgroundPool = GameObject.Find(sTilePoolName).transform;
        Transform templatesTransform
            = GameObject.Find(sTemplateName).transform;
        foreach(Transform child in templatesTransform)
        {
            for (int i = 0; i < numTiles; i++)
            {
                GameObject newTile
                    = (GameObject)MonoBehaviour.Instantiate(child.gameObject,
                                                            Vector3.zero,
                                                            Quaternion.identity);
                    newTile.name = child.name + "_" + i.ToString();
                tilePool.Add(newTile);
                newTile.transform.parent = backgroundPool;
            }
        }
        //
    }
    /// <summary>
    /// Adopts the existing children of the transition pool object rather than cloning them. Each is
    /// deactivated while collected, then all are switched active so the TrackItem components on
    /// their direct children can be initialised. Only after every Init call are the tiles
    /// deactivated through their Tile component and reparented under the pool, so each child must
    /// carry a Tile component.
    /// </summary>
    private void GenerateTransitionTilePool()
    {
        if (GameObject.Find(sTransitionPoolName) == null)
        {
			Debug.LogError( "--FATAL ERROR!--  unable to find TransitionTilePool transforms " + sTemplateName + " " + sTilePoolName );
            return;
        }
        // Clearing first keeps a second call from adding the same children twice.
        transitionPool.Clear();
        transitionPoolTransform = GameObject.Find(sTransitionPoolName).transform;
        foreach (Transform child in transitionPoolTransform)
        {
            child.gameObject.SetActive(false);
            transitionPool.Add(child.gameObject);
        }
        //
        List<TrackItem> components
            = new List<TrackItem>();
        foreach (GameObject child in transitionPool)
        {
            child.SetActive(true);
            foreach (Transform item in child.transform)
            {
                if (item.GetComponent<TrackItem>())
                {
                    components.Add(item.GetComponent<TrackItem>());
                }
            }
        }
        foreach (TrackItem item in components)
        {
            item.Init();
        }
        foreach (GameObject child in transitionPool)
        {
            child.GetComponent<Tile>().Deactivate();
            child.transform.parent = transitionPoolTransform;
        }
    }
    /// <summary>
    /// Resets the strip for a new run. Active tiles are cleared so GetEndOfTrack restarts at -20,
    /// both set fields take the track's current set, the opening tiles and marker rows are laid,
    /// and the shift countdowns are disarmed to -1. mNumMarkersPlaced is not reset, so the
    /// yard/cone cycle continues from the previous run.
    /// </summary>
    public void NewGame()
    {
        ClearBackground();
        lastBackgroundTile = null;
        zEndOfTrack = -20f;
        activeSet = Game.track.currentSet;
        previousSet = Game.track.currentSet;
        LoadBackground();
        mLastMarkerDistance = 0f;
        mTileShiftMarkerDistL = -1;
        mTileShiftMarkerDistR = -1;
        mMarkerSelection = eMarkerSelection.Any;
        bMarkersActive = true;
    }
    /// <summary>
    /// Picks uniformly at random among pooled tiles that are not already active and whose set suits
    /// the track's current set. When none qualify, it logs an error and falls back to the first
    /// pooled tile, which may already be on the track.
    /// </summary>
    public GameObject GetBGTile()
    {
        List<GameObject> results
            = new List<GameObject>();
        results.AddRange(tilePool);
        results.RemoveAll(tile => (activeTiles.Contains(tile) == true));
        // PredicateTileSet returns true for tiles of the wrong set, so RemoveAll drops them.
        results.RemoveAll(PredicateTileSet);
        //
        if (results.Count == 0)
        {
            Debug.LogError("FATAL ERROR! There are no appropriate tiles to choose from. INAPPROPRIATE!");
            return tilePool[0];
        }
        int index = UnityEngine.Random.Range(0, results.Count);
        return results[index];
    }
    /// <summary>
    /// Returns the far edge of the furthest tile, its z plus its size; a tile at z 40 of size 20
    /// gives 60. With no active tiles it returns -20, the same value NewGame starts from and
    /// CleanBackground uses as its cut-off.
    /// </summary>
    private float GetEndOfTrack()
    {
        GameObject maxZObject = null;
        if (activeTiles.Count > 0)
        {
            maxZObject = activeTiles[0];
        }
        else
        {
            return -20f;
        }
        foreach (GameObject tile in activeTiles)
        {
            if (tile.transform.position.z > maxZObject.transform.position.z)
            {
                maxZObject = tile;
            }
        }
        return maxZObject.transform.position.z + maxZObject.GetComponent<BGTile>().GetTileSize();
    }
    /// <summary>
    /// Places the tile at x 0 with its start at the current end of the strip. The end is measured
    /// before the tile joins activeTiles, so the tile is not counted against itself.
    /// </summary>
    public void AddBGTileAtEnd(GameObject newTile)
    {
        Vector3 startPos
            = Vector3.zero;
        startPos.z = GetEndOfTrack();
        activeTiles.Add(newTile);
        newTile.GetComponent<BGTile>().Activate();
        newTile.transform.position = startPos;
        // Billboards under backgroundTile1/BGBillboards are hidden by default. They are shown only
        // when the run's billboard timer is not running, which then restarts the timer with 5, so
        // tiles added while it runs carry no billboards.
        Transform billboards =
            newTile.transform.Find("backgroundTile1/BGBillboards");
        if (billboards != null) {
            GameObject billboardGo = billboards.gameObject;
            billboardGo.SetActive(false);
            if (!Game.run.mBillboardTimer.IsActive()) {
                billboardGo.SetActive(true);
                Game.run.mBillboardTimer.Reset(5f);
            }
        }
        // Keeps the cached end in step between the full recomputations in BackgroundUpdate.
        zEndOfTrack += newTile.GetComponent<BGTile>().GetTileSize();
        // Tiles that carry a Tile component count as transition tiles and get lane-shift side
        // markers at their position.
        if (IsTransitionTile(newTile))
        {
            AddShiftTileMarkers(newTile);
        }
    }
    /// <summary>
    /// Match test used with RemoveAll, where true means reject. A tile is kept when its set equals
    /// the current set, or when either the tile's set or the current set is All.
    /// </summary>
    private static bool PredicateTileSet(GameObject obj)
    {
        if (obj.GetComponent<BGTile>().mTileSet != Game.track.currentSet
            && obj.GetComponent<BGTile>().mTileSet != eTileSet.All
            && Game.track.currentSet != eTileSet.All)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Plays one of two crowd sound prefabs at either given position with equal odds; Random.Range
    /// with int bounds returns only 0 or 1 here.
    /// </summary>
    private void SpawnEnvironmentalAudio(Vector3 lPos, Vector3 rPos)
    {
        Vector3 soundPos = lPos;
        if (UnityEngine.Random.value < 0.5f)
        {
            soundPos = rPos;
        }
        GameObject soundObject
            = null;
        switch (UnityEngine.Random.Range(0, 2))
        {
            case 0:
                soundObject = (GameObject)MonoBehaviour.Instantiate((GameObject)Utilities.Load("Sound/StompStompClapSFX"), soundPos, Quaternion.identity);
                break;
            case 1:
                soundObject = (GameObject)MonoBehaviour.Instantiate((GameObject)Utilities.Load("Sound/CheerleaderSFX"), soundPos, Quaternion.identity);
                break;
            default:
                break;
        }
        soundObject.transform.parent = Game.track.tempItemTransform;
    }
    /// <summary>
    /// Lays the opening strip: numTiles tiles back to back from z -20, then marker rows every 8
    /// units from z 50 up to the track's tile placement z. Each row puts a pair at x = ±(1.5 lane
    /// widths + 1); with a lane width of 3 that is ±5.5. Always returns true.
    /// </summary>
    private bool LoadBackground()
    {
        for (int i = 0; i < numTiles; i++)
        {
            AddBGTileAtEnd(GetBGTile());
        }
        // place markers
        float currentZPosition = sStartGameMarkerApron;
        while(currentZPosition < Game.track.GetTilePlacementPosZ())
        {
            float halfW = Game.track.GetLaneWidth() * 0.5f;
            Vector3 spawnPosR = new Vector3(halfW + Game.track.GetLaneWidth() + sSideMarkerOffset, 0f, currentZPosition);
            Vector3 spawnPosL = new Vector3(-halfW - Game.track.GetLaneWidth() - sSideMarkerOffset, 0f, currentZPosition);
            // cycle the marker
            if (mNumMarkersPlaced % sSideMarkerYardRate == 0) {
                mNumMarkersPlaced = 0;
            }
            // The counter is wrapped to 0 at each multiple of three just above, so the sequence
            // runs yard, cone, cone, yard; when 3 markers have been placed, the next one is a yard
            // marker.
            eMarkerType markerType =
                (mNumMarkersPlaced == 0) ? eMarkerType.Yard : eMarkerType.Cone;
            GameObject yardMarkerL = 
                (GameObject)MonoBehaviour.Instantiate(
                    (GameObject)Utilities.Load("Backgrounds/" + mMarkerPrefabNames [(int)markerType]),
                    spawnPosR, Quaternion.identity);
            GameObject yardMarkerR = 
                (GameObject)MonoBehaviour.Instantiate(
                    (GameObject)Utilities.Load("Backgrounds/" + mMarkerPrefabNames [(int)markerType]),
                    spawnPosL, Quaternion.identity);
            // Both copies are activated and parented under the track's temporary item holder only
            // when both exist; otherwise the prefab name is logged, and the loop still advances.
            if (yardMarkerL != null && yardMarkerR != null) {
                yardMarkerL.SetActive(true);
                yardMarkerL.transform.parent = Game.track.tempItemTransform;
                yardMarkerR.SetActive(true);
                yardMarkerR.transform.parent = Game.track.tempItemTransform;
            }
            else {
                Debug.LogError("FATAL ERROR! Cannot find marker prefab, expected "
                        + mMarkerPrefabNames[(int)markerType]);
            }
            //
            currentZPosition += sSideMarkerSeparation;
            mNumMarkersPlaced++;
        }
        return true;
    }
    /// <summary>
    /// Deactivates every active tile and empties the list; the tiles stay in tilePool for reuse.
    /// </summary>
    private void ClearBackground()
    {
        foreach (GameObject tile in activeTiles)
        {
            tile.GetComponent<BGTile>().Deactivate();
        }
        activeTiles.Clear();
    }
    /// <summary>
    /// Returns to the pool each tile whose far edge lies behind z -20. Removal happens in a second
    /// pass because activeTiles cannot be changed while it is being enumerated.
    /// </summary>
    private void CleanBackground()
    {
        List<GameObject> tilesToRemove
            = new List<GameObject>();
        // Clean/Pool inactive BG Tiles
        foreach (GameObject tile in activeTiles)
        {
            if ((tile.transform.position.z + tile.GetComponent<BGTile>().GetTileSize() < -20f))
            {
                tilesToRemove.Add(tile);
            }
        }
        foreach (GameObject tile in tilesToRemove)
        {
            activeTiles.Remove(tile);
            tile.GetComponent<BGTile>().Deactivate();
        }
    }
    /// <summary>
    /// True for destroyed objects, since Unity objects compare equal to null after destruction.
    /// </summary>
    private static bool PredicateDeadMarkers(GameObject obj)
    {
        return (obj == null);
    }
    /// <summary>
    /// Tunnel, TunnelB and ParkingLot sets get no special shift markers; the check reads activeSet,
    /// which is only assigned in NewGame.
    /// </summary>
    private bool CurrentSetHasMarkers()
    {
        return (activeSet != eTileSet.Tunnel
            && activeSet != eTileSet.TunnelB
            && activeSet != eTileSet.ParkingLot);
            
    }
    /// <summary>
    /// Runs only in the gameplay state. It recomputes the track end from the tiles, drops tiles
    /// left behind, and adds at most one tile per call while the end is short of the view distance,
    /// then places markers.
    /// </summary>
    public void BackgroundUpdate()
    {
        if (!Game.GameStateIs(GameState.gamePlay))
        { return; }
        zEndOfTrack = GetEndOfTrack();
        CleanBackground();
        if (zEndOfTrack < Game.viewDistance)
        {
            AddBGTileAtEnd(GetBGTile());
        }
        // add markers
        UpdateMarkers();
        
    }
    /// <summary>
    /// Spawns one marker row each time the track distance has grown by at least 8 since the last
    /// row, at the current lane centre and the track's tile placement z. mLastMarkerDistance is set
    /// to the current distance rather than advanced by 8, so any overshoot is not carried into the
    /// next row.
    /// </summary>
    public void UpdateMarkers()
    {
        if (!bMarkersActive) { return; }
        float currentDistance = Game.track.GetDistance();
        float distSince = currentDistance - mLastMarkerDistance;
        if (distSince >= sSideMarkerSeparation)
        {
            float halfW = Game.track.GetLaneWidth() * 0.5f;
            Vector3 spawnPosR = new Vector3(
                    Game.track.GetLaneCenterPosition()
                    + Game.track.GetLaneWidth() + halfW + sSideMarkerOffset,
                    0f,
                    Game.track.GetTilePlacementPosZ());
            Vector3 spawnPosL = new Vector3(
                    Game.track.GetLaneCenterPosition()
                    - Game.track.GetLaneWidth() - halfW - sSideMarkerOffset,
                    0f,
                    Game.track.GetTilePlacementPosZ());
            // About a 0.5% chance per row of an ambient crowd sound.
            if (UnityEngine.Random.value < 0.005f)
            {
                SpawnEnvironmentalAudio(spawnPosR, spawnPosL);
            }
            // cycle the marker
            if (mNumMarkersPlaced % sSideMarkerYardRate == 0) {
                mNumMarkersPlaced = 0;
            }
            eMarkerType markerType =
                (mNumMarkersPlaced == 0) ? eMarkerType.Yard : eMarkerType.Cone;
            // While a lane shift is upcoming, yard markers become directional ones; cones are
            // unchanged.
            if (markerType == eMarkerType.Yard)
            {
                if (mMarkerSelection == eMarkerSelection.LeftOnly)
                {
                    markerType = eMarkerType.YardLeft;
                }
                else if (mMarkerSelection == eMarkerSelection.RightOnly)
                {
                    markerType = eMarkerType.YardRight;
                }
            }
            //
            GameObject tile = Game.track.GetCurrentTile();
            bool isActiveTrackSet = false;
            if (tile != null)
            {
                Tile tileScript = Utilities.GetTileScript(tile);
                eTileSet currentTileSet = tileScript.mTileSet;
                if ( currentTileSet != eTileSet.All
                        && currentTileSet != eTileSet.Tunnel
                        && currentTileSet != eTileSet.ParkingLot
                        && currentTileSet != eTileSet.TunnelB)
                {
                    isActiveTrackSet = true;
                }
            }
            //Basically: if marker represents a track shift (with a special secondary marker), this
            //turns off generating primary marker, so secondary marker isn't obfuscated or overlapped
            if (mTileShiftMarkerDistL <= 0)
            {
                GameObject yardMarkerL =
                    (GameObject)MonoBehaviour.Instantiate(
                        (GameObject)Utilities.Load("Backgrounds/" + mMarkerPrefabNames[(int)markerType]), spawnPosR, Quaternion.identity);
                yardMarkerL.SetActive(isActiveTrackSet || markerType == eMarkerType.Cone);
                yardMarkerL.transform.parent = Game.track.tempItemTransform;
                // The copy at spawnPosR flashes for a left shift, and the copy at spawnPosL for a
                // right shift.
                if (markerType == eMarkerType.YardLeft)
                {
                    yardMarkerL.GetComponent<SideMarkerScript>().Flash(SideMarkerScript.eFlashType.FlashLeft);
                }
            }
            if (mTileShiftMarkerDistR <= 0)
            {
                GameObject yardMarkerR =
                    (GameObject)MonoBehaviour.Instantiate(
                        (GameObject)Utilities.Load("Backgrounds/" + mMarkerPrefabNames[(int)markerType]), spawnPosL, Quaternion.identity);
                yardMarkerR.SetActive(isActiveTrackSet || markerType == eMarkerType.Cone);
                yardMarkerR.transform.parent = Game.track.tempItemTransform;
                if (markerType == eMarkerType.YardRight)
                {
                    yardMarkerR.GetComponent<SideMarkerScript>().Flash(SideMarkerScript.eFlashType.FlashRight);
                }
            }
            // Selection returns to Any on the row where a positive countdown reaches zero or
            // below. For example, with mTileShiftMarkerDistL at 20 and rows every 8, it goes 20,
            // 12, 4, -4: the first three rows skip the spawnPosR marker, and the third row resets
            // the selection.
            if (    ((mTileShiftMarkerDistL > 0
                        && (mTileShiftMarkerDistL - distSince) <= 0))
                ||  ((mTileShiftMarkerDistR > 0
                        && (mTileShiftMarkerDistR - distSince) <= 0)))
            {
                mMarkerSelection = eMarkerSelection.Any;
            }
            // Both countdowns decrease on every row even when disarmed, so they only move further
            // below zero until SetTileShift arms one again.
            mTileShiftMarkerDistL = mTileShiftMarkerDistL - distSince;
            mTileShiftMarkerDistR = mTileShiftMarkerDistR - distSince;
            mLastMarkerDistance = currentDistance;
            mNumMarkersPlaced++;
        }
    }
    /// <summary>
    /// Arms the countdown for the side given by the shift's sign: positive arms the R countdown,
    /// negative the L one, and zero does nothing. _meters is the travel distance over which that
    /// side's regular marker is skipped.
    /// </summary>
    public void SetTileShift(int _tileShiftAmount, float _meters)
    {
        if (_tileShiftAmount > 0)
        {
            mTileShiftMarkerDistR = _meters;
        }
        else if (_tileShiftAmount < 0)
        {
            mTileShiftMarkerDistL = _meters;
        }
    }
    /// <summary>
    /// Places one special marker at the transition tile's position, just outside the outermost lane
    /// in the shift direction. Its x is lane width × max lane switch number + 2.4 for a positive
    /// shift, or lane width × min lane switch number − 2.4 for a negative one. No marker is placed
    /// for zero shift or in sets without markers.
    /// </summary>
    public void AddShiftTileMarkers(GameObject tile)
    {
        if (!CurrentSetHasMarkers()) { return; }
        Vector3 pos = tile.transform.position;
        float offsetFix = 1.4f;
        int shiftAmount = tile.GetComponent<Tile>().laneShiftAmount;
        if (shiftAmount > 0)
        {
            Vector3 newPos = pos;
            newPos.x = GameConfig.sLaneWidth * Game.track.GetMaxLaneSwitchNumber() + 1f + offsetFix;
            GameObject tempMarker
                = (GameObject)GameObject.Instantiate((GameObject)Utilities.Load("Backgrounds/" + mMarkerPrefabNames [(int)eMarkerType.YardRight]), newPos, Quaternion.identity);
            tempMarker.transform.parent = Game.track.tempItemTransform;
            tempMarker.name = "SPECIALMARKERRIGHT";

        }
        else if (shiftAmount < 0)
        {
            Vector3 newPos = pos;
            newPos.x = GameConfig.sLaneWidth * Game.track.GetMinLaneSwitchNumber() - 1f - offsetFix;
            GameObject tempMarker
                = (GameObject)GameObject.Instantiate((GameObject)Utilities.Load("Backgrounds/" + mMarkerPrefabNames [(int)eMarkerType.YardLeft]), newPos, Quaternion.identity);
            tempMarker.transform.parent = Game.track.tempItemTransform;
            tempMarker.name = "SPECIALMARKERLEFT";

        }
    }
    /// <summary>
    /// Only the sign matters; zero leaves the current selection as it is.
    /// </summary>
    public void SetTileShiftUpcoming(int _tileShiftAmount)
    {
        if (_tileShiftAmount > 0)
        {
            mMarkerSelection = eMarkerSelection.RightOnly;
        }
        else if (_tileShiftAmount < 0)
        {
            mMarkerSelection = eMarkerSelection.LeftOnly;
        }
    }
    /// <summary>
    /// Picks a random unused out-transition tile and in-transition tile whose set is the previous
    /// set and whose next set matches the track's next set, and hands them to the track. When one
    /// kind has no candidate, the track is not given a tile for it.
    /// </summary>
    public void SetTransitionTiles()
    {
        List<GameObject> outTiles
                = transitionPool.FindAll(PredicateTransitionOut);
        List<GameObject> inTiles
                 = transitionPool.FindAll(PredicateTransitionIn);
        outTiles.RemoveAll(tile => (activeTiles.Contains(tile) == true));
        inTiles.RemoveAll(tile => (activeTiles.Contains(tile) == true));

        if (outTiles.Count != 0)
            Game.track.SetOutTile
            (outTiles[UnityEngine.Random.Range(0, outTiles.Count)]);

        if (inTiles.Count != 0)
            Game.track.SetInTile
            (inTiles[UnityEngine.Random.Range(0, inTiles.Count)]);
    }
    /// <summary>
    /// The out and in predicates differ only in which flag, mOut or mIn, they require.
    /// </summary>
    private static bool PredicateTransitionOut(GameObject obj)
    {
        BGTile BGObj = obj.GetComponent<BGTile>();
        if (BGObj.mTileSet == Game.track.previousSet && BGObj.mOut && Game.track.nextSet == BGObj.mNextSet)
            return true;
        return false;
    }
    private static bool PredicateTransitionIn(GameObject obj)
    {
        BGTile BGObj = obj.GetComponent<BGTile>();
        if (BGObj.mTileSet == Game.track.previousSet && BGObj.mIn && Game.track.nextSet == BGObj.mNextSet)
            return true;
        return false;
    }
    /// <summary>
    /// Toggles whether UpdateMarkers spawns anything; NewGame turns markers back on.
    /// </summary>
    void SetMarkersActive()
    {
        bMarkersActive = true;
    }
    void SetMarkersInActive()
    {
        bMarkersActive = false;
    }
    /// <summary>
    /// True once Start has run, after Awake has built the pools.
    /// </summary>
    public bool IsReady()
    {
        return isReady;
    }
    /// <summary>
    /// Cached value, recomputed from the tiles at the start of each BackgroundUpdate during
    /// gameplay.
    /// </summary>
    public float GetTrackEnd()
    {
        return zEndOfTrack;
    }
    private bool IsTransitionTile(GameObject tile)
    {
        return (tile.GetComponent<Tile>() != null);
    }
}
