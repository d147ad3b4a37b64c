/*
 * Enables, disables or toggles every object found with a tag when this object is pressed down.
 * Start caches the tagged objects, and each press runs DoActivate, which searches again if the
 * cache is empty and then applies Option to each object. Objects with a UIButton get isEnabled set
 * instead of being activated. Objects with UISetActivateByGameState marked HiddenInTutorial stay
 * inactive until the tutorial is completed.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Button Activate By Tag")]
public class UIButtonActivateByTag : MonoBehaviour
{
    public string TagName;      // Name of tag
    private GameObject[] targets;
    public options Option;          // Enable, disable, or toggle
    public bool DoOnClick = true;   // activate when pressed

    public enum options
    {
        enable,
        disable,
        toggle
    }

    void DoActivate()
    {
        // An empty cache triggers a fresh search, so a tag that matched nothing at Start is
        // retried on each press.
        if (TagName != null && (targets.Length <= 0))
        {
            GetTargetsWithTag(TagName);
        }

        if (targets.Length > 0)
        {
            foreach (GameObject go in targets)
            {
                if (go == null) continue;

                UIButton button = go.GetComponent<UIButton>();
                // The current active state only matters for toggle: an active object becomes
                // inactive.
                bool Activate = go.activeSelf;

                if (Option == options.enable)
                {
                    Activate = true;
                }
                else if (Option == options.disable)
                {
                    Activate = false;
                }
                else
                {         // toggle
                    Activate = !Activate;
                }

                // A button keeps its active state and only has isEnabled changed.
                if (button != null)
                {
                    button.isEnabled = Activate;
                }
                else
                {
                    UISetActivateByGameState stateActivator =
                        go.GetComponent<UISetActivateByGameState>();
                    if (stateActivator != null)
                    {
                        bool hiddenInTut = stateActivator.HiddenInTutorial;
                        bool tutorialCompleted =
                                    Game.tutorial.IsTutorialCompleted();
                        // While the tutorial is incomplete, hidden-in-tutorial objects are forced
                        // inactive whatever Option says.
                        if (!tutorialCompleted && hiddenInTut)
                        {
                            NGUITools.SetActive(go, false);
                        }
                        else
                        {
                            NGUITools.SetActive(go, Activate);
                        }
                    }
                    else
                    {
                        NGUITools.SetActive(go, Activate);
                    }
                }
            }
        }
    }

    void GetTargetsWithTag(string tag)
    {
        // With no matches, targets becomes an empty array, which makes the next press search
        // again.
        GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag(tag);
        targets = new GameObject[taggedObjects.Length];
        taggedObjects.CopyTo(targets, 0);
    }

    void Start()
    {
        GetTargetsWithTag(TagName);
    }

    void OnPress(bool isPressed)
    {
        // Only the press-down runs this, not the release. DoOnClick set to false turns it off.
        if (DoOnClick && isPressed)
        {
            DoActivate();
        }
    }
}
