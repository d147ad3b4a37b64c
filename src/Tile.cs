/*
 * Moves a pooled track segment into the world and prepares its track items, and parks it back in
 * the pool afterwards. Awake reads the segment length from a child named TileEnd. Activate gathers
 * the TrackItem children and, at random, mirrors them across x on eligible tiles. It also picks
 * each item's swap variant, fills letter pickups from the word-collection manager, and resets coin
 * lines last. Deactivate moves the tile away, reparents it under the pool transform and disables
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tile : MonoBehaviour
{
    public float tileSize;
    public float minSpeed;
    public float maxSpeed = 50;
    public int laneShiftAmount;

    public eTileSet mTileSet;
    bool flipTile;
    public bool UseWhenInvulnerability;

    public Transform mTileEnd;
    
    public void Awake()
    {
        // tileSize becomes TileEnd's local z, so a TileEnd at z 30 gives a 30-unit tile. Without
        // TileEnd, tileSize keeps its serialized value.
        Transform tileEnd = transform.Find("TileEnd");
        if(tileEnd != null)
        {
            tileSize = tileEnd.localPosition.z;
            mTileEnd = tileEnd;
        }
        else 
        {
            Debug.LogError("--WARNING--  No TileEnd found on " + gameObject.name);            
        }
    }

    public void Activate()
    {
        transform.parent = Game.world;
        gameObject.SetActive(true);

        //Align the TrackItems in the way we existed in the editor
        List<TrackItem> children = new List<TrackItem>();
        
        //Make sure non - coin items don't overwrite
        List<TrackItem> coinChildren = new List<TrackItem>();

        // Integer Random.Range excludes the upper bound and returns 0 or 1, so flipTile is true
        // about half the time.
        flipTile = Random.Range(0,2) < 1;

        foreach(Transform child in transform)
        {
            if(child.gameObject.GetComponent<TrackItem>()) 
            {
                children.Add(child.gameObject.GetComponent<TrackItem>());
            }
            if(child.tag == "Enemy")
            {
                CompositeEnemyTextures.AssignRandomEnemyMaterial(child.gameObject);
            }
        }
        foreach( TrackItem child in children)
        {
            // Only tiles with zero lane shift outside the tutorial set are mirrored. Negating
            // mStartPos.x moves an item at x 2 to x -2, and the base ResetTrackItem then applies
            // that position.
            if(flipTile && laneShiftAmount == 0 && mTileSet != eTileSet.Tutorial)
            {
                child.mStartPos.x *= -1;

                // Enemy obstacles also get a negated x scale, so their geometry is mirrored along
                // with their position.
                if(child.gameObject.GetComponent<ObstacleEnemy>()) 
                {
                    Vector3 scale = child.transform.localScale;
                    scale.x *= -1;
                    child.transform.localScale = scale;
                }
            }

            // This is an exact type check: subclasses of CoinLine are reset here like other items.
            // Only CoinLine itself is deferred until every other item has been reset and swapped.
            if(child.GetType() != typeof(CoinLine))
            {
                child.ResetTrackItem();
            }
            else
            {
                coinChildren.Add(child);
            }


            GameObject spawnedObject = child.SwapTrackItems(ePickupType.none);
            
            if(spawnedObject != null)
            {
                Pickup pickup = spawnedObject.GetComponent<Pickup>();
                if(pickup != null)
                {
                    if(pickup.mType == ePickupType.letter)
                    {
                        TextMesh letterMesh = spawnedObject.GetComponent<TextMesh>();
                        // A new word is generated when none is current or the current one is
                        // complete, before the next letter is drawn for the pickup's text.
                        if(Game.profile.GetCurrentWordToCollect() == string.Empty || Game.run.letterCollectionManager.WordCollectionComplete())
                        {
                            Game.run.letterCollectionManager.GenerateCollectableWord();
                        }
                        letterMesh.text = string.Empty + Game.run.letterCollectionManager.NextRandomLetter();
                    }
                }
            }
        }

        foreach(TrackItem child in coinChildren)
        {
            child.ResetTrackItem();
        }
    }

    public void Deactivate()
    {
        // The tile is placed at z -1000 before being reparented to the pool and disabled.
        transform.position = new Vector3(0,0,-1000);
        transform.parent = Game.track.tilePoolTransform;
        gameObject.SetActive(false);        
    }

    public float GetTileSize()
    {
        return tileSize;
    }
}
