/*
 * Rotates the object every frame by direction times speed, scaled by deltaTime so the turn rate
 * does not depend on frame rate.
 */
using UnityEngine;

public class Rotation : MonoBehaviour
{
	public float speed = 90;
	public Vector3 direction = Vector3.zero;

	void Update () {
		transform.Rotate(direction * speed * Time.deltaTime);
	}		
}
