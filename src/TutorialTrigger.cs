/*
 * On collider entry, calls the tutorial method named by mMethod through reflection.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
    public string mMethod;
    public string mArg;

    public void OnTriggerEnter(Collider other)
    {
        if (Game.tutorial != null)
        {
            Game.tutorial.CallFunction(mMethod);
        }
    }

}
