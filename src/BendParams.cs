/*
 * Holds editable numbers for a bend and pinch starting at a distance.
 */
using UnityEngine;

public class BendParams : MonoBehaviour
{
	public float startDist;
	public float bendUpDn;
	public float bendLfRt;
	public float pinch;
	public float pinchStart;
}
