/*
 * Base behaviour for objects placed on a tile: it remembers its local start position so it can be
 * restored, and it chooses which of its variant children is shown. Init records the start position
 * and the owning tile, and ResetTrackItem puts the item back there. SwapTrackItems activates one
 * child SwapItemChild with a positive dropRate, chosen by weighted pick, by a given type value or
 * by name, and returns it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackItem : MonoBehaviour 
{
    public int mLane;
    public Vector3 mStartPos;
    public float mSpeed;
    public string SpecificItem;
    
    public GameObject myTile;

    public virtual void Init()
    {
        mStartPos = this.transform.localPosition;
        myTile = Utilities.GetTileScript(this.gameObject).gameObject;
    }

    public virtual void ResetTrackItem()
    {
        transform.localPosition = mStartPos;
    }
    
    //return the object that was swapped
    public GameObject SwapTrackItems(ePickupType _type)
    {
        GameObject spawnedPrefab = null;
        // Only children with dropRate above zero take part, each storing a running total. For
        // example, rates 3, 1 and 6 give totals 3, 4 and 10, with totalRate 10.
        List<int> cumulitiveRates = new List<int>();
        int totalRate = 0;
        List<Transform> swapItems = new List<Transform>();
        foreach(Transform child in transform)
        {
            if(child.GetComponent<SwapItemChild>() && child.GetComponent<SwapItemChild>().dropRate > 0)
            {
                swapItems.Add(child);
                totalRate += child.GetComponent<SwapItemChild>().dropRate;
                cumulitiveRates.Add(totalRate);
            }
        }
        
        if(swapItems.Count > 0)
        {
            // A type other than none is used directly as the number checked against the running
            // totals, so it selects by weight range, not by list position.
            int randNum = (int)_type;
            // If randNum is not below any total, the last variant stays selected.
            Transform dropItem = swapItems[swapItems.Count-1];
            
            if(_type == ePickupType.none)
            {
                // Int Range excludes the top, giving 0..totalRate-1, so each item gets its
                // rate's share.
                randNum = Random.Range(0, totalRate);
            }

            int count = 0;
            // The first total greater than randNum wins. With totals 3, 4 and 10, a randNum of 3
            // fails 3 < 3, then passes 3 < 4 and picks the second variant.
            foreach(int rate in cumulitiveRates)
            {
                if(randNum < rate)
                {
                    dropItem = swapItems[count];
                    break;
                }
                count++;
            }
            
            for(int i = 0; i < swapItems.Count; i++)
            {
                // A non-empty SpecificItem overrides the weighted pick and shows only the child
                // with that name. If no name matches, every variant is hidden and null is
                // returned. BreakableObject children are not reset on this path.
                if(SpecificItem != string.Empty)
                {
                    if(swapItems[i].name == SpecificItem)
                    {
                        swapItems[i].gameObject.SetActive(true);
                        spawnedPrefab = swapItems[i].gameObject;
                    }
                    else
                    {
                        swapItems[i].gameObject.SetActive(false);
                    }
                }
                else if(swapItems[i] == dropItem)
                {
                    swapItems[i].gameObject.SetActive(true);
                    spawnedPrefab = swapItems[i].gameObject;
                    
                    // Only direct children of the chosen variant that carry a BreakableObject are
                    // reset.
                    foreach(Transform swapChild in swapItems[i])
                    {
                        if(swapChild.GetComponent<BreakableObject>())
                        {
                            swapChild.GetComponent<BreakableObject>().ResetTrackItem();
                        }
                    }
                }
                else
                {
                    swapItems[i].gameObject.SetActive(false);
                }
            }
        }
        // This is null when the item has no eligible variants.
        return spawnedPrefab;
    }
}
