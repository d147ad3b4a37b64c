using UnityEngine;

/// <summary>
/// Turns to face the main camera each frame. Needs a camera tagged MainCamera.
/// </summary>
public class FaceCamera : MonoBehaviour {

	 // Update is called once per frame
	void Update () {
    	transform.LookAt( Camera.main.transform.position );
    }
}
