/*
 * Builds one selectable team icon under this grid for each jersey entry, keyed "0", "1" and upward
 * by index. Each icon gets a logo sprite, a highlight sprite above it used as the checkbox mark, a
 * collider, button, scale and sound behaviours, drag support and a UIPreviewJersey holding its
 * index.
 */
using UnityEngine;

public class UILoadTeamIcons : MonoBehaviour {

    public UIAtlas LogoAtlas;

    public float scale = 128;
    public float offset = 20;
    public int ZDepth = 100;

    // Use this for initialization
    void Start() {

        LogoAtlas = ((GameObject)Resources.Load("RunUI/ui_SYRITRARunner")).GetComponent<UIAtlas>();

        Customize.LoadJerseys();

        // Initializes all of the children with the team

        UIGrid grid = this.gameObject.GetComponent<UIGrid>();
        // Cells are scale plus offset wide, 128 + 20 = 148 by default, matching the fixed collider
        // width set below.
        grid.cellWidth = scale + offset;
        for (int i = 0; i < Customize.jerseys.Count; i++) {

            string assetname = "Team_" + Customize.jerseys[i.ToString()]["icon"];

            GameObject child = new GameObject(assetname);
            child.layer = this.gameObject.layer;
            child.transform.parent = this.gameObject.transform;

            // Keeps the parent's world z; x and y come from the grid when it repositions.
            float depth = child.transform.parent.transform.position.z;
            child.transform.position = new Vector3(0, 0, depth);
            child.transform.localScale = new Vector3(1, 1, 1);

            UISprite selectionSprite = NGUITools.AddWidget<UISprite>(child);
            selectionSprite.atlas = LogoAtlas;
            selectionSprite.name = "Background";
            selectionSprite.spriteName = "Team_" + Customize.jerseys[i.ToString()]["icon"];
            selectionSprite.transform.localScale= new Vector3(scale,scale,1);
            selectionSprite.depth = ZDepth + i;

            UISprite highlightSprite = NGUITools.AddWidget<UISprite>(child);
            highlightSprite.atlas = LogoAtlas;
            highlightSprite.spriteName = "Team_Highlight";
            highlightSprite.transform.localScale = new Vector3(scale,scale,1);
            highlightSprite.depth = ZDepth + i + 1;			// Always above the selection icon

            BoxCollider boxcollider = NGUITools.AddWidgetCollider(child);
            if (boxcollider != null) {
                Vector3 newSize = boxcollider.size;
                newSize.x = 148;
                boxcollider.size = newSize;
            }

            UICheckbox checkbox = child.AddComponent<UICheckbox>();
            // Sharing this transform as the radio root makes the icons one radio group, so
            // checking one unchecks the others.
            checkbox.radioButtonRoot = this.gameObject.transform;

            UIButton button = child.AddComponent<UIButton>();
            button.tweenTarget = selectionSprite.gameObject;

            UIButtonScale buttonscale = child.AddComponent<UIButtonScale>();
            buttonscale.tweenTarget = selectionSprite.transform;

            child.AddComponent<UIButtonSound>();

            child.AddComponent<UIDragPanelContents>();

            checkbox.checkSprite = highlightSprite;

            UIPreviewJersey previewJersey = child.AddComponent<UIPreviewJersey>();
            previewJersey.index = i;
        }

        // Asks the grid to lay out the new children on its next update rather than at once.
        grid.repositionNow = true;
    }

}
