/*
 * Enlarges a shared mesh's bounds along x once, tagging the mesh name with '*' so other objects
 * using that mesh skip the change.
 */
using UnityEngine;

public class IncreaseMeshBounds : MonoBehaviour {
	
	public static float amount = 17.0f;

	
	Bounds origBounds;

	void Start () 
	{
	
		MeshFilter mf = GetComponent <MeshFilter> ();
		if(mf != null)
		{
			if(mf.sharedMesh.name[0] != '*')
			{
				mf.sharedMesh.name = "*" + mf.sharedMesh.name;		

				origBounds = mf.sharedMesh.bounds;
				Bounds bounds = new Bounds(mf.sharedMesh.bounds.center, mf.sharedMesh.bounds.extents);
				// With amount 17 and x extent e, the box now spans from center−e−51 to
				// center+e+17, reaching further toward negative x.
				bounds.extents = new Vector3(origBounds.extents.x + amount*2,  origBounds.extents.y, origBounds.extents.z); 
				bounds.center = new Vector3( origBounds.center.x - amount, origBounds.center.y, origBounds.center.z);
				mf.sharedMesh.bounds = bounds;
			}
		}
	}	
}
