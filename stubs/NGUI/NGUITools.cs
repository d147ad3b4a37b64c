// Stand-in for the NGUI 2.x user-interface library's helper functions (global namespace): adding widgets and
// their colliders, and switching objects on and off.
using UnityEngine;

public static class NGUITools
{
	// A new child object of go (same layer, at its origin, unit scale) holding a T drawn above go's widgets.
	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = 0;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
			depth = System.Math.Max(depth, w.depth + 1);

		GameObject child = new GameObject(typeof(T).Name);
		child.layer = go.layer;
		child.transform.parent = go.transform;
		child.transform.localPosition = Vector3.zero;
		child.transform.localScale = Vector3.one;
		T widget = child.AddComponent<T>();
		widget.depth = depth;
		return widget;
	}

	// go's BoxCollider (added if missing), sized to hold the widgets on go and under it. A widget covers its
	// object's scale (a unit square before scaling) around its position.
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null)
			box = go.AddComponent<BoxCollider>();

		float minX = 0f, minY = 0f, maxX = 0f, maxY = 0f;
		bool any = false;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
		{
			// The widget's half size and centre, carried up into go's space.
			float hx = 0.5f, hy = 0.5f, cx = 0f, cy = 0f;
			for (Transform t = w.transform; t != go.transform; t = t.parent)
			{
				Vector3 s = t.localScale;
				Vector3 p = t.localPosition;
				hx *= System.Math.Abs(s.x);
				hy *= System.Math.Abs(s.y);
				cx = p.x + cx * s.x;
				cy = p.y + cy * s.y;
			}
			minX = any ? System.Math.Min(minX, cx - hx) : cx - hx;
			minY = any ? System.Math.Min(minY, cy - hy) : cy - hy;
			maxX = any ? System.Math.Max(maxX, cx + hx) : cx + hx;
			maxY = any ? System.Math.Max(maxY, cy + hy) : cy + hy;
			any = true;
		}
		box.center = new Vector3((minX + maxX) * 0.5f, (minY + maxY) * 0.5f, 0f);
		box.size = new Vector3(maxX - minX, maxY - minY, 0f);
		return box;
	}

	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}

	public static void SetActiveSelf(GameObject go, bool state)
	{
		go.SetActive(state);
	}

	// Switches go's children, not go itself.
	public static void SetActiveChildren(GameObject go, bool state)
	{
		foreach (Transform child in go.transform)
			child.gameObject.SetActive(state);
	}
}
