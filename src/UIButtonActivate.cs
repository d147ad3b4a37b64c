/*
 * When this object gets NGUI's OnClick, each object in targets is set active or inactive to match
 * state.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
    public GameObject[] targets;
    public bool state = true;

    void OnClick()
    {
        if (targets.Length > 0)
        {
            foreach (GameObject go in targets)
            {
                NGUITools.SetActive(go, state);
            }
        }
    }
}
