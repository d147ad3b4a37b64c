using UnityEngine;

public class SetBendParams : MonoBehaviour 
{
	void Start()
	{
		GameObject obj = GameObject.Find("BendShaderParams");
		BendParams bp = obj.GetComponent<BendParams>();
		
		// Materials are shared assets, so values written here carry into later scenes unless set
		// again.
		if(renderer != null)
		{
			// Since materials are pointers, even when starting with a new
			// scene, the values are still the same as the last scene!
			foreach(Material m in renderer.materials)
			{
				if(m.shader.name == "Custom/bend" ||
					m.shader.name == "Custom/bendAlpha")
				{
					// Now instead of being automatically reset like a prefab,
					// we need to set the values manually (since this scene
					// acts like a prefab now).
					//
					// Change bend params to match script settings.
					m.SetFloat("_StartDist", bp.startDist);
					m.SetFloat("_BendLRAmount", bp.bendLfRt);
					m.SetFloat("_BendUDAmount", bp.bendUpDn);
					m.SetFloat("_PinchAmount", bp.pinch);
					m.SetFloat("_PinchStart", bp.pinchStart);
				}
			}
		}
	}
	
	void OnApplicationQuit()
	{
		// Instead of letting the last state of the material stay when exiting,
		// we should probably reset all the parameters.
		GameObject obj = GameObject.Find("BendShaderParams");
		BendParams bp = obj.GetComponent<BendParams>();
		
		if(renderer != null)
		{
			// Since materials are pointers, even when starting with a new
			// scene, the values are still the same as the last scene!
			foreach(Material m in renderer.materials)
			{
				if(m.shader.name == "Custom/bend" ||
					m.shader.name == "Custom/bendAlpha")
				{
					// Zeroes every bend value on quit so the shared materials are not left with
					// this run's settings.
					m.SetFloat("_StartDist", 0);
					m.SetFloat("_BendLRAmount", 0);
					m.SetFloat("_BendUDAmount", 0);
					m.SetFloat("_PinchAmount", 0);
					m.SetFloat("_PinchStart", 0);
				}
			}
		}
	}
}
