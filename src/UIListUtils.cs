using UnityEngine;

/// <summary>
/// Helpers for NGUI scroll lists.
/// </summary>
public class UIListUtils : MonoBehaviour {

	/*
	 * ResetPosition: To be used when you want to reset the position of the containing scroll view
	 * <gameObject>: The grid(or any NGUI prefab containing more than 1 UILabels/UITextures that have the scroll view as its parent)
	 */
	public static void ResetPosition(GameObject gridObject){
		// Expects the grid to be a child of a UIDraggablePanel; the clip range is reset to x = 0
		// so that horizontal scrolling starts again from the left.
		if(gridObject!=null){
			GameObject parent = gridObject.transform.parent.gameObject;
			if(parent!=null){
				UIDraggablePanel scrollview = parent.GetComponent<UIDraggablePanel>();
				scrollview.ResetPosition();
				
				
				UIPanel clipped = parent.GetComponent<UIPanel>();
				if(clipped!=null ){
						Vector4 range = clipped.clipRange;
						range.x = 0;
					clipped.clipRange = range;
				}	
			}
		}
	}
}
