/*
 * On press, calls a named method through SendMessage on a receiver object, passing true. The
 * receiver is either assigned in the editor or found by path under the game HUD root, first in
 * Start and again lazily at press time if still unset.
 */
using UnityEngine;

public class UISendMessage : MonoBehaviour {
    public GameObject eventReceiver;
    public string eventReceiverPath = ""; //if set, we use this path to find object using RunUI.GetGameHud();
    public string eventToCall = "";

	// Use this for initialization
	void Start () {
        // Find the element using the path set in the editor
        Transform hudRoot = RunUI.GetGameHud();
        if(hudRoot == null){
            Debug.LogError(string.Format("{0} cannot find a HUD root", this.gameObject));
        }

        // The path is used only when no receiver was assigned directly.
        if(!string.IsNullOrEmpty(eventReceiverPath) && eventReceiver == null){
            Transform foundTransform = hudRoot.Find(eventReceiverPath);
            GameObject foundObject = foundTransform != null ? foundTransform.gameObject : null;
            if(foundObject == null){
                Debug.LogError(string.Format("NO TARGET OBJECT FOUND AT PATH: {0}", eventReceiverPath));
                return;
            }
            else{
                eventReceiver = foundObject;
            }
        }
	}

    /// <summary>
    /// Retries the path lookup when the Start lookup found nothing; it leaves eventReceiver null if
    /// the path still matches nothing.
    /// </summary>
    void GetTargets(){
        if(!string.IsNullOrEmpty(eventReceiverPath) && eventReceiver == null){
            Transform foundTransform = RunUI.GetGameHud().Find(eventReceiverPath);
            eventReceiver = foundTransform != null ? foundTransform.gameObject : null;
        }
    }
    
    void OnPress( bool isPressed )
    {
        // Only the press-down edge sends the message; the release does nothing.
        if( isPressed )
        {
            if(eventReceiver == null){
                GetTargets();
            }

            if( eventReceiver != null && !string.IsNullOrEmpty( eventToCall ) ) {
                eventReceiver.SendMessage( eventToCall, isPressed );
            }
        }
    }
}
