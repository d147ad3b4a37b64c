using System.Reflection;
using UnityEngine;

/// <summary>
/// Small helpers the level builders share: plain objects under a parent, with the components the game reads.
/// </summary>
public static class Scene
{
	public static GameObject Obj(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		return go;
	}

	public static T Add<T>(string name, GameObject parent) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	public static UILabel Label(string name, GameObject parent)
	{
		return Add<UILabel>(name, parent);
	}

	public static GameObject Panel(string name, GameObject parent)
	{
		return Add<UIPanel>(name, parent).gameObject;
	}

	// A button that asks the UI to move from one panel to another when pressed, and slides the target panel in.
	public static GameObject Transition(string name, GameObject parent, Panels from, Panels to)
	{
		UIHandlePanelTransition button = Add<UIHandlePanelTransition>(name, parent);
		button.ThisPanel = from;
		button.TargetPanel = to;
		button.gameObject.AddComponent<PanelSlide>();
		return button.gameObject;
	}

	// A button on go: its collider makes it touchable and enabled (UIButton.isEnabled).
	public static UIButton Button(GameObject go)
	{
		go.AddComponent<BoxCollider>();
		return go.AddComponent<UIButton>();
	}

	// A press on the button calls the receiver's method.
	public static GameObject Send(GameObject button, GameObject receiver, string call)
	{
		UISendMessage send = button.AddComponent<UISendMessage>();
		send.eventReceiver = receiver;
		send.eventToCall = call;
		return button;
	}

	// A number drawn by the child sprites Digit0 (the ones) up to Digit<digits - 1>.
	public static UIScoreboardLabel Scoreboard(string name, GameObject parent, int digits)
	{
		UIScoreboardLabel board = Add<UIScoreboardLabel>(name, parent);
		board.MaxDigitCount = digits;
		for (int i = 0; i < digits; i++)
		{
			Add<UISprite>("Digit" + i, board.gameObject);
		}
		return board;
	}

	// A list's divider: the label the list writes the section's title on.
	public static GameObject Divider()
	{
		GameObject divider = new GameObject("Divider");
		Label("DividerLabel", divider);
		return divider;
	}

	// Puts root and everything under it on the layer.
	public static void Layer(GameObject root, int layer)
	{
		foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
		{
			t.gameObject.layer = layer;
		}
	}

	// Every AudioClip field of a component gets a blank clip named after the field.
	public static void Clips(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields())
		{
			if (f.FieldType == typeof(AudioClip))
			{
				AudioClip clip = new AudioClip();
				clip.name = f.Name;
				f.SetValue(c, clip);
			}
		}
	}
}
