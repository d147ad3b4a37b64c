using UnityEngine;

/// <summary>
/// Follows the target's x and z and keeps its own height. Needs target set.
/// </summary>
public class ConstrainPositionXZ : MonoBehaviour {

	public Transform target;
	// Update is called once per frame
	void Update () {
		transform.position = new Vector3(target.position.x, transform.position.y, target.position.z);
	}
}
