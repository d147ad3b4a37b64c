/*
 * On press, sets or clears the target that RunUI's back button will press next. The target comes
 * from the editor or from a path under the game HUD root.
 */
using UnityEngine;

public class UISetBackbuttonButton : MonoBehaviour {
    public GameObject NextBackbuttonButton;
    public string NextBackButtonPath = "";
    public bool ClearBackbutton = true;

    void GetTargets(){
        if(!string.IsNullOrEmpty(NextBackButtonPath) && NextBackbuttonButton == null){
            Transform foundTransform = RunUI.GetGameHud().Find(NextBackButtonPath);
            NextBackbuttonButton = foundTransform != null ? foundTransform.gameObject : null;
        }
    }
    
    void OnPress( bool isPressed )
    {
        if( isPressed ) {
            // With ClearBackbutton set, the path lookup is skipped, so only a directly assigned
            // target can be used.
            if(!ClearBackbutton && NextBackbuttonButton == null && !string.IsNullOrEmpty(NextBackButtonPath)){
                GetTargets();
            }

            // set the next button active in the controller
            if(NextBackbuttonButton == null){
                ClearBackbutton = true;
            } else {
                ClearBackbutton = false;
            }
            if( ClearBackbutton )
                RunUI.SetNextBackbuttonButton( null );
            else
                RunUI.SetNextBackbuttonButton( NextBackbuttonButton );
        }
    }
}
