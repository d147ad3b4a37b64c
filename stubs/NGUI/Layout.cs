// Stand-in for the NGUI 2.x user-interface library's layout parts (global namespace): UIGrid lays out its children;
// UIAnchor, UIDraggablePanel and UIDragPanelContents hold their settings. There is no screen and no dragging here.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side { Top, TopRight, Center }

	public UIWidget widgetContainer;
	public Side side = Side.Center;
	public Vector2 relativeOffset;
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	// Horizontal lays the children in a row left to right, Vertical in a column top to bottom.
	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	// Puts the active children, in order, one cell apart (down is negative y), each keeping its z.
	public void Reposition()
	{
		int i = 0;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeSelf)
				continue;
			float z = t.localPosition.z;
			if (arrangement == Arrangement.Horizontal)
				t.localPosition = new Vector3(cellWidth * i, 0f, z);
			else
				t.localPosition = new Vector3(0f, -cellHeight * i, z);
			++i;
		}
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	// Nothing drags the contents here, so they never leave their rest position: there is nothing to move back.
	public bool RestrictWithinBounds(bool instant)
	{
		return false;
	}

	public void ResetPosition()
	{
	}
}

public class UIDragPanelContents : MonoBehaviour
{
}
