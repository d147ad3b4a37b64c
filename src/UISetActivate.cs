/*
 * Applies changes to State once per frame: it toggles the UIButton's isEnabled when OnlyOnButton
 * is set, and otherwise the object's own active flag.
 */
using UnityEngine;

public class UISetActivate : MonoBehaviour
{
    public bool State = false;
    public bool WasState = false;
    public bool OnlyOnButton = false;

    // Use this for initialization
    void Start()
    {
        // Copying State here means the starting value is never applied; only later changes are.
        WasState = State;
    }

    // Update is called once per frame
    void Update()
    {
        if (WasState != State)
        {
            if (OnlyOnButton)
            {
                this.gameObject.GetComponent<UIButton>().isEnabled = this.State;
            }
            else
            {
                // Once this deactivates the object, its Update stops running, so only State
                // changes made while the object is active take effect.
                NGUITools.SetActiveSelf(this.gameObject, State);
            }
            WasState = State;
        }
    }
}
