// Stand-in for the NGUI 2.x user-interface library's controls (global namespace): buttons, checkbox, slider, input
// field and the UI camera's settings, as plain state. Input events (OnPress(bool), OnClick) reach these objects
// by name through GameObject.SendMessage from whoever presses; the UI camera turns a console touch into them.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
}

public class UIButton : UIButtonColor
{
	// A button takes presses while its collider is on; without a collider it is never enabled.
	public bool isEnabled
	{
		get
		{
			Collider col = collider;
			return col != null && col.enabled;
		}
		set
		{
			Collider col = collider;
			if (col != null)
				col.enabled = value;
		}
	}
}

public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
}

public class UIButtonSound : MonoBehaviour
{
}

public class UICheckbox : MonoBehaviour
{
	public UISprite checkSprite;
	public Transform radioButtonRoot;

	[SerializeField] bool mChecked;

	// Checking a box of a radio group (the boxes under one radioButtonRoot) unchecks the others. Every change is
	// sent to the box's object as "OnActivate"(bool) and shows or hides checkSprite.
	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value)
				return;
			if (value && radioButtonRoot != null)
				UncheckOthers(radioButtonRoot);
			mChecked = value;
			ShowCheck();
			gameObject.SendMessage("OnActivate", mChecked, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Start()
	{
		ShowCheck();
	}

	// A click toggles the box; a checked box of a radio group stays checked.
	void OnClick()
	{
		if (enabled && !(mChecked && radioButtonRoot != null))
			isChecked = !mChecked;
	}

	void ShowCheck()
	{
		if (checkSprite != null)
			checkSprite.alpha = mChecked ? 1f : 0f;
	}

	void UncheckOthers(Transform t)
	{
		UICheckbox box = t.GetComponent<UICheckbox>();
		if (box != null && box != this && box.radioButtonRoot == radioButtonRoot)
			box.isChecked = false;
		foreach (Transform child in t)
			UncheckOthers(child);
	}
}

public class UISlider : MonoBehaviour
{
	// With two or more steps the value snaps to the nearest of them (0, 1/(n-1), ..., 1).
	public int numberOfSteps;

	[SerializeField] float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float v = System.Math.Clamp(value, 0f, 1f);
			if (numberOfSteps > 1)
				v = (float)System.Math.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
			mValue = v;
		}
	}
}

public class UIInput : MonoBehaviour
{
	public enum KeyboardType { Default, ASCIICapable, NumberPad }

	public UILabel label;
	public KeyboardType type = KeyboardType.Default;
	// Who is told that the text is submitted, with which message (sent the text).
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	[SerializeField] string mText;

	// The typed text, shown on the label; until something is typed it is what the label says.
	public string text
	{
		get
		{
			if (mText == null && label != null)
				return label.text;
			return mText;
		}
		set
		{
			mText = value;
			if (label != null)
				label.text = value;
		}
	}

	static UIInput sSelected;
	bool mSubmit;

	// A touch selects the field; then a line typed on the console (Input.typedText) becomes its text, and the end of
	// the line submits it in the next frame: functionName goes to eventReceiver, or to this object without one.
	void OnClick()
	{
		sSelected = this;
	}

	void Update()
	{
		if (mSubmit)
		{
			mSubmit = false;
			(eventReceiver != null ? eventReceiver : gameObject).SendMessage(functionName, text, SendMessageOptions.DontRequireReceiver);
		}
		if (sSelected == this && Input.typedText != null)
		{
			text = Input.typedText;
			mSubmit = true;
		}
	}
}

public class UICamera : MonoBehaviour
{
	public bool debug;
	public bool allowMultiTouch = true;
	public bool stickyPress = true;
	public float tooltipDelay = 1f;

	static int sLastFrame = -1;

	// A touch from the console (Input.touchTarget) goes to the touchable object on screen whose path ends with the
	// name given: OnPress(true), OnPress(false) and OnClick, as a tap on its collider would send them. "tap" alone
	// lists them.
	void Update()
	{
		string target = Input.touchTarget;
		if (target == null || sLastFrame == Time.frameCount)
			return;
		sLastFrame = Time.frameCount;
		List<GameObject> seen = new List<GameObject>();
		foreach (MonoBehaviour m in FindObjectsOfType(typeof(MonoBehaviour)))
		{
			GameObject go = m.gameObject;
			if (seen.Contains(go) || !Touchable(go) || !OnScreen(go.transform))
				continue;
			seen.Add(go);
			string path = Path(go.transform);
			if (target.Length == 0)
				Debug.Log("[tap] " + path);
			else if (path == target || path.EndsWith("/" + target))
			{
				Debug.Log("[tap] touched " + path);
				go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
				return;
			}
		}
		if (target.Length > 0)
			Debug.Log("[tap] nothing to touch named " + target);
	}

	// A touch reaches an object that listens for it, unless its collider is off (a disabled button).
	static bool Touchable(GameObject go)
	{
		if (go.collider != null && !go.collider.enabled)
			return false;
		foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
		{
			System.Type t = m.GetType();
			if (t.GetMethod("OnPress", BindingFlags) != null || t.GetMethod("OnClick", BindingFlags) != null)
				return true;
		}
		return false;
	}

	// The screen the UI is laid out on, in pixels around the camera: 960 high, as the game's own positions show (the
	// board's teams button shows at 460 and is put away at 800, the offline cover at -500), and 640 wide.
	const float ScreenWidth = 640f;
	const float ScreenHeight = 960f;

	// The cells of a grid are where the grid is: its list is dragged to bring them in.
	bool OnScreen(Transform t)
	{
		for (Transform child = t; child.parent != null; child = child.parent)
		{
			if (child.parent.GetComponent<UIGrid>() != null)
				t = child.parent;
		}
		Vector3 d = t.position - transform.position;
		return System.Math.Abs(d.x) <= ScreenWidth / 2f && System.Math.Abs(d.y) <= ScreenHeight / 2f;
	}

	const System.Reflection.BindingFlags BindingFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;

	static string Path(Transform t)
	{
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}
}
