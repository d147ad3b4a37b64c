/*
 * Plain value record holding a name, label, base duration, two flags and two strings.
 */
using UnityEngine;

public struct PowDef {
	public string name;
	public string mLabel;
	public float mBaseDuration;
	public bool mHasLevel;
	public bool mConsumable;
	public string Start;
	public string End;
}
