/*
 * Blinks child markers after Flash picks a direction. Update swaps the first two children every
 * FlashRate seconds for the sideways types, and toggles only the second child for forward.
 */
using UnityEngine;

public class SideMarkerScript : MonoBehaviour
{
    public enum eFlashType
    {
        None = 0,
        FlashFoward = 1,
        FlashLeft = 2,
        FlashRight = 3,
        Count
    }
    
    private bool mFlashState = false;
    private eFlashType mFlash = eFlashType.None;
    private float mFlashTimer = 0;
    public float FlashRate = 0.25f;
    
    /// <summary>
    /// Restarts the blink phase, so the first toggle comes FlashRate seconds later and turns the
    /// state on.
    /// </summary>
    public void Flash(eFlashType _type)
    {
        mFlash = _type;
        mFlashTimer = 0;
        mFlashState = false;
    }
    
    void Update()
    {
        // None never flashes; any later enum value, Count included, does.
        if (mFlash >= eFlashType.FlashFoward)
        {
            mFlashTimer += Time.deltaTime;

            if (mFlashTimer >= FlashRate)
            {
                mFlashState = !mFlashState;
                mFlashTimer = 0;

                // Needs at least two children under this transform.
                GameObject firstChild = this.transform.GetChild(0).gameObject;
                GameObject secondChild = this.transform.GetChild(1).gameObject;
                if (mFlash != eFlashType.FlashFoward)
                {
                    firstChild.SetActive(mFlashState);
                    secondChild.SetActive(!mFlashState);
                }
                else
                {
                    // Forward blinks only the second child and leaves the first as it is.
                    this.transform.GetChild(1).gameObject.SetActive(mFlashState);
                }
            }
        }
    }
}
