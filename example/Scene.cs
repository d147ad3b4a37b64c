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

	// A button that asks the UI to move from one panel to another when pressed.
	public static GameObject Transition(string name, GameObject parent, Panels from, Panels to)
	{
		UIHandlePanelTransition button = Add<UIHandlePanelTransition>(name, parent);
		button.ThisPanel = from;
		button.TargetPanel = to;
		return button.gameObject;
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
