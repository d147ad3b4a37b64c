/*
 * CheckForLock stores the profile's unlock check for PromoIndex in isLocked, hides the highlight,
 * tints the icon, lock label and frame from that result, and returns it; Start runs it once.
 * ShowSlot only switches the highlight's alpha, so it must come after any CheckForLock.
 */
using UnityEngine;

public class UISlotMachineItem : MonoBehaviour
{
    public bool isLocked;
    public UISprite SlotIcon;
    public UISprite InventoryIcon;
    public UILabel LockLabel;
    public UISprite RedFrame;
    public int PromoIndex;

    public bool CheckForLock()
    {
        isLocked = Game.profile.IsSpecificBribeRixPromoItemUnlocked(PromoIndex);

        SlotIcon.color = new Color(0,0,0,0);

        if (!isLocked)
        {
             InventoryIcon.color = new Color(0,0,0,1);
            LockLabel.gameObject.SetActive(true);
			if (RedFrame != null)
			{
				RedFrame.color = new Color(0,0,0,0);
			}
        }
        else
        {
            InventoryIcon.color = new Color(1,1,1,1);
            LockLabel.gameObject.SetActive(false);
			if (RedFrame != null)
			{
				RedFrame.color = new Color(1,1,1,1);
			}
        }

        return isLocked;
    }

    public void ShowSlot(bool show)
    {
        SlotIcon.color = new Color(1,1,1,(show?1:0));
    }

    void Start()
    {
        CheckForLock();
    }
}
