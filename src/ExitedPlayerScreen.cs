/*
 * Tells Customize.ExitedPlayerScreen when this object's OnPress receives true; a false call does
 * nothing.
 */
using UnityEngine;


public class ExitedPlayerScreen : MonoBehaviour {

	void OnPress(bool isPressed) {
		if (isPressed) {
			Customize.ExitedPlayerScreen();
		}
	}
}
