/*
 * On press, sets the integer parameter "State" on the Animator of the object named
 * "ContinuePlayerMesh" to the chosen enum value.
 */
using UnityEngine;

public class UISetPlayerAnim : MonoBehaviour {

    public previewPlayerState playerState = new previewPlayerState();

    private Animator animator;

    void Start () {
        // The Animator is looked up once in Start; if it is missing, presses do nothing.
        animator = GameObject.Find("ContinuePlayerMesh").GetComponent<Animator>();
    }

    public void OnPress( bool isPressed ) {
			if(isPressed) {
            if(animator) animator.SetInteger("State", (int)playerState);
        }
    }
}
