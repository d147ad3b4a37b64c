/*
 * Runs a slot machine over the promo items whose lock check returns true. Start and ResetSpin
 * gather those items into UnlockedSlotMachineItems, and ResetSpin also arranges the buttons by how
 * many there are. StartSpin only sets DoSpin; the next Update picks a random GoalItem and starts
 * Spinning. Each spinning frame shrinks SpinTimer and moves the highlight. Once the timer is
 * nearly zero, it lands on GoalItem, shows that promo's description, sets one of the profile's
 * five next-use flags or none, and swaps the spin button for the play button.
 */
using UnityEngine;
using System.Collections;
using System;

public class UISlotMachine : MonoBehaviour
{
	public UILabel BeginLabel;
    public GameObject[] SlotMachineItems;
    public GameObject[] UnlockedSlotMachineItems;
    /// <summary>
    /// Starting value of SpinTimer; a larger value gives more highlight steps before landing.
    /// </summary>
    public float SpinTime = 5.0f;

    public UIButton SpinButton;
    public UIButton GetMoreButton;
    /// <summary>
    /// Index into UnlockedSlotMachineItems, not SlotMachineItems; the same holds for GoalItem.
    /// </summary>
    public int SelectedItem;
    public int GoalItem;

    public float SpinTimer;
    public bool DoSpin;
    public bool DoUnlock;

    public bool Spinning = false;
    public bool SelectionDone;

    // play button after spin
    public UIButton PlayButton;
    public UILabel DescriptionLabel;
    /// <summary>
    /// Description1 to Description5 are shown for PromoIndex 1 to 5 respectively.
    /// </summary>
    public string Description1;
    public string Description2;
    public string Description3;
    public string Description4;
    public string Description5;
    
    /// <summary>
    /// Clears the description, asks the profile to reset its promotions, then re-runs every item's
    /// lock check so the icons match.
    /// </summary>
    private void Reset()
    {
        if (DescriptionLabel != null)
        {
            DescriptionLabel.text = string.Empty;
        }
        Game.profile.ResetBribeRixPromotions();

        foreach (GameObject slotMachineItem in SlotMachineItems)
        {
            slotMachineItem.GetComponent<UISlotMachineItem>().CheckForLock();
        }
    }

	// Use this for initialization
	void Start ()
    {
        if (DescriptionLabel != null)
        {
            DescriptionLabel.text = string.Empty;
        }
        
        SpinTimer = SpinTime;

        ArrayList unlockedItems = new ArrayList();
        foreach (GameObject slotMachineItem in SlotMachineItems)
        {
            if (slotMachineItem.GetComponent<UISlotMachineItem>().CheckForLock())
            {
                unlockedItems.Add(slotMachineItem);
            }
        }

        // ToArray with typeof(GameObject) builds a GameObject[], so the as-cast yields the list
        // rather than null.
        UnlockedSlotMachineItems = unlockedItems.ToArray(typeof(GameObject)) as GameObject[];
	}

    private void ResetSpin()
    {
        if (DescriptionLabel != null)
        {
            DescriptionLabel.text = string.Empty;
        }
        
        ArrayList unlockedItems = new ArrayList();
        foreach (GameObject slotMachineItem in SlotMachineItems)
        {
            if (slotMachineItem.GetComponent<UISlotMachineItem>().CheckForLock())
            {
                unlockedItems.Add(slotMachineItem);
              
            }
        }

        UnlockedSlotMachineItems = unlockedItems.ToArray(typeof(GameObject)) as GameObject[];

        // With one unlocked item or none there is nothing to pick, so the begin label is hidden,
        // play replaces spin and a spin starts at once.
        if (UnlockedSlotMachineItems.Length <= 1)
        {
            if (BeginLabel != null)
            {
                BeginLabel.color = new Color(0,0,0,0);
            }

            if (PlayButton != null)
			{
				PlayButton.isEnabled = true;
				PlayButton.gameObject.transform.localPosition = new Vector3(0,-115,0);
			}
			
			if (SpinButton != null)
			{
				SpinButton.isEnabled = false;
				// A hidden button keeps its x and y but moves to z 1000, while the shown one sits
				// at z 0.
				SpinButton.gameObject.transform.localPosition = new Vector3(0,-115,1000);
			}

			StartSpin();
			
			
        }
        else if (UnlockedSlotMachineItems.Length <= 4)
        {
            // With two to four items, the begin label shows and the player starts the spin by
            // hand.
            if (BeginLabel != null)
            {
                BeginLabel.color = new Color(1,1,1,1);
            }

            if (PlayButton != null)
			{
				PlayButton.isEnabled = false;
				PlayButton.gameObject.transform.localPosition = new Vector3(0,-115,1000);
            }
			
			if (SpinButton != null)
			{
				SpinButton.isEnabled = true;
				SpinButton.gameObject.transform.localPosition = new Vector3(0,-115,0);
			}
        }
        else
        {
			// With five or more items, the get-more button is also disabled and deactivated.
			if (PlayButton != null)
			{
				PlayButton.isEnabled = false;
				PlayButton.gameObject.transform.localPosition = new Vector3(0,-115,1000);
			}
			
			if (SpinButton != null)
			{
				SpinButton.isEnabled = true;
				SpinButton.gameObject.transform.localPosition = new Vector3(0,-115,0);
			}

            if (GetMoreButton != null)
            {
                GetMoreButton.isEnabled = false;
                GetMoreButton.gameObject.SetActive(false);
            }
        }
    }
	
	private void StartSpin()
	{
		DoSpin = true;
        if (BeginLabel != null)
        {
            BeginLabel.color = new Color(0,0,0,0);
        }

        // The list is rebuilt here, and Update reads it on the next frame when it handles DoSpin.
        UnlockedSlotMachineItems = new GameObject[0];
        // update list of valid items
        ArrayList unlockedItems = new ArrayList();
        foreach (GameObject slotMachineItem in SlotMachineItems)
        {
            if (slotMachineItem.GetComponent<UISlotMachineItem>().CheckForLock())
            {
                unlockedItems.Add(slotMachineItem);
            }
        }

        UnlockedSlotMachineItems = unlockedItems.ToArray(typeof(GameObject)) as GameObject[];
	}
	
	
	// Update is called once per frame
	void Update () 
	{
        // Start Spin
        if (DoSpin)
        {
            // Cleared first so the spin setup runs once per request.
            DoSpin = false;
            Spinning= UnlockedSlotMachineItems != null && UnlockedSlotMachineItems.Length > 0;
            SelectionDone = false;
            SpinTimer = SpinTime;
            // Random.Range with int bounds excludes the upper bound, so GoalItem runs from 0 to
            // Length-1.
            if (UnlockedSlotMachineItems !=null)
                GoalItem = UnityEngine.Random.Range(0, UnlockedSlotMachineItems.Length);
            else
                GoalItem =0;
            if (SpinButton != null)
            {
                SpinButton.isEnabled = false;
            }
        }
        // Spin
        if (Spinning)
        {
            // A single item drops the timer to 0 in one frame, so the spin ends at once on that
            // item.
            if (UnlockedSlotMachineItems.Length <= 1)
            {
                // Spin Once to show the item
                SpinTimer -= SpinTimer;
            }
            else
            {
                // Spin Fast
                SpinTimer -= SpinTimer * (Time.deltaTime * 2);
            }

            // The offset from the timer makes the highlight step across items and reach GoalItem
            // as the timer nears 0; a spin starts only with an unlocked item, as the modulo needs one.
            SelectedItem = (GoalItem + (int)(SpinTimer * 10)) % UnlockedSlotMachineItems.Length;

            // The fast branch multiplies the timer by 1 minus twice deltaTime each frame. Starting
            // from 5 with 0.02-second frames (factor 0.96), it passes 0.1 after about 96 frames,
            // near 2 seconds.
            if (SpinTimer <= 0.1)
            {
                // Done Spinning
                Spinning = false;
                SpinTimer = 0;
                // With goal 2 of 4 items and timer 0.35 the formula gives (2+3)%4 = 1, so the
                // landing frame sets the goal directly instead of relying on the offset.
                SelectedItem = GoalItem;
 
                // The play button is enabled when one is assigned; otherwise the spin button is
                // re-enabled for another go.
                if (PlayButton != null)
			    {
				    PlayButton.isEnabled = true;
                }
                else if (SpinButton)
                {
                    SpinButton.isEnabled = true;
                }

                // Play Button is active: When the selection is done, activate the play button
                // If the selection is a promo item, then turn on text
                int index = UnlockedSlotMachineItems[SelectedItem].GetComponent<UISlotMachineItem>().PromoIndex;

                // PromoIndex 0 shows nothing. Values 1 to 5 pick Description1 to Description5. Any
                // other positive value makes the label opaque but leaves its text unchanged.
                if (DescriptionLabel != null && index > 0)
                {
                    DescriptionLabel.color = new Color(1f, 1f, 1f, 1f);
                    switch (index)
                    {
                        case 1: DescriptionLabel.text = Description1; 
                            break;
                        case 2: DescriptionLabel.text = Description2;
                            break;
                        case 3: DescriptionLabel.text = Description3;
                            break;
                        case 4: DescriptionLabel.text = Description4;
                            break;
                        case 5: DescriptionLabel.text = Description5;
                            break;
                    }
                }
                
                SelectionDone = true;
            }

            for (int i = 0; i < UnlockedSlotMachineItems.Length; i++)
            {
                UnlockedSlotMachineItems[i].GetComponent<UISlotMachineItem>().ShowSlot((i == SelectedItem) ? true : false);
            }
			
			// Runs in the same frame the spin stops, after the highlight loop above.
			if(SelectionDone)
            {
                foreach (GameObject slotMachineItem in SlotMachineItems)
                {
                    slotMachineItem.GetComponent<UISlotMachineItem>().CheckForLock();
                }

                // CheckForLock hides every slot highlight, so the landed item's highlight is
                // turned back on right after it.
                UnlockedSlotMachineItems[GoalItem].GetComponent<UISlotMachineItem>().ShowSlot(true);
                
                // By now SelectedItem equals GoalItem. Its PromoIndex sets one flag for values 1
                // to 5, and clears all five for 0 or any other value.
                int objIndex = UnlockedSlotMachineItems[SelectedItem].GetComponent<UISlotMachineItem>().PromoIndex;
				
                // Set Profile index here.
                Game.profile.mBribeRixGrippyGlovesUseNext = ((objIndex == 1) ? true : false);
                Game.profile.mBribeRixFreeContinueUseNext = ((objIndex == 2) ? true : false);
                Game.profile.mBribeRixDistanceBoostUseNext = ((objIndex == 3) ? true : false);
                Game.profile.mBribeRixJumpyShoesUseNext = ((objIndex == 4) ? true : false);
                Game.profile.mBribeRixBreakableBoostUseNext = ((objIndex == 5) ? true : false);
				
				Debug.Log("objIndex:   " +objIndex);
				
				
                // Play moves to z 0 and spin to z 1000, the same swap ResetSpin makes when there
                // is a single item.
                if (PlayButton != null)
			    {
				    PlayButton.isEnabled = true;
					PlayButton.gameObject.transform.localPosition = new Vector3(0,-115,0);
			    }
				
				if(SpinButton != null)
				{
					SpinButton.isEnabled = false;
					SpinButton.gameObject.transform.localPosition = new Vector3(0,-115,1000);
				}
				
				SelectionDone = false;//don't want this to keep updating constantly
			}
            
        }
	}
}
