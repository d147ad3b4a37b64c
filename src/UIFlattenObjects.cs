using UnityEngine;
using System.Collections.Generic;

public class UIFlattenObjects : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Moves every descendant onto z = 0 in world space, keeping its x and y.
		List<Transform> deeplist = Utilities.DeepListChildren(this.gameObject.transform);
		
		foreach(Transform t in deeplist)
		{
			Vector3 tp = t.position; tp.z = 0.0f; t.position = tp;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
