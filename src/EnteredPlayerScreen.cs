/*
 * Tells Customize.EnteredPlayerScreen when this object's OnPress receives true; a false call does
 * nothing.
 */
using UnityEngine;


public class EnteredPlayerScreen : MonoBehaviour {
	
	void OnPress(bool isPressed) {
		if (isPressed) {
			Customize.EnteredPlayerScreen();
		}
	}
}
