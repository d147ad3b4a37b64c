/*
 * Spins a loading wheel in 30 degree steps every 0.075 seconds, which is about 13 steps a second.
 */
using UnityEngine;

public class UIProgressWheel : MonoBehaviour {
	private const float RotationIncrement = -30.0f;
	private const float RotationDelay = 0.075f;
	
	private float rotateTimer = 0f;
	
	void Update () {
		rotateTimer -= Time.deltaTime;
		if(rotateTimer <= 0.0f) {
			transform.Rotate(Vector3.forward * RotationIncrement);
			rotateTimer = RotationDelay;
		}
	}
}
