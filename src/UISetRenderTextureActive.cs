/*
 * On press, activates or deactivates the "RenderTextureCam" child of the object named
 * "playerRenderTexture" according to state. Both objects are looked up by name on each press.
 */
using UnityEngine;

public class UISetRenderTextureActive : MonoBehaviour
{
    public bool state;

    public void OnPress(bool isPressed)
    {
        if(isPressed)
        {
            GameObject rt;
            rt = GameObject.Find ("playerRenderTexture");
            Transform cam = rt.transform.FindChild("RenderTextureCam");
            cam.gameObject.SetActive(state);
        }
    }

}
