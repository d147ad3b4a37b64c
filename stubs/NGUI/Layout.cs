// Stand-in for the NGUI 2.x user-interface library's layout parts (global namespace): UIGrid lays out its children;
// UIAnchor, UIDraggablePanel and UIDragPanelContents hold their settings. There is no screen and no dragging here.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public UIWidget widgetContainer;
	public Side side = Side.Center;
	public Vector2 relativeOffset;
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	// Horizontal fills rows left to right, Vertical columns top to bottom; maxPerLine 0 keeps one line.
	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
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
		int x = 0;
		int y = 0;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeSelf)
				continue;
			float z = t.localPosition.z;
			if (arrangement == Arrangement.Horizontal)
				t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, z);
			else
				t.localPosition = new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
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
