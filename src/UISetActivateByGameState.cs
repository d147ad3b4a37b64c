/*
 * Shows the target object only while Game.state equals EnabledGameState, and it can also hide the
 * object until the tutorial is complete. ChangeState runs on every game-state change event, which
 * is subscribed in Start and removed in OnDestroy.
 */
using UnityEngine;

public class UISetActivateByGameState : MonoBehaviour
{
    public GameObject self;
    public GameState EnabledGameState;
    public bool HiddenInTutorial;

    void Start()
    {
        // Defaults to this object when no other target is set; ChangeState repeats the check in
        // case it runs before Start.
        if (self == null)
            self = this.gameObject;

        Game.GameStateChangeEvent += ChangeState;
    }

    public void ChangeState()
    {
        if (self == null)
            self = this.gameObject;

        if (Game.state != EnabledGameState)
            Game.DisableObject(self);

        else
        {
            if (HiddenInTutorial)
            {
                // During an unfinished tutorial the object is hidden directly with SetActive
                // rather than through Game.DisableObject.
                if (!Game.tutorial.IsTutorialCompleted())
                    self.SetActive(false);

                else if (!self.activeSelf)
                    Game.EnableObject(self);
            }

            else
            {
                // Game.EnableObject is called only when the object is inactive.
                if (!self.activeSelf)
                    Game.EnableObject(self);
            }
        }
    }

    private void OnDestroy()
    {
        Game.GameStateChangeEvent -= ChangeState;
    }    
}
