using UnityEngine;

public class InitShaders : MonoBehaviour {

	public bool doBend = true;

	// Use this for initialization
	void Start () {
		
		Texture diffTex = (Texture)Resources.Load ("Textures/Cubemaps/DiffuseEnv");
		Texture specTex = (Texture)Resources.Load ("Textures/Cubemaps/SpecularEnv");
		
		Shader.SetGlobalTexture("_DiffCube", diffTex);
		Shader.SetGlobalTexture("_SpecCube", specTex);
		Shader.SetGlobalFloat("_DiffuseBrightness", 2.0f);
		Shader.SetGlobalFloat("_SpecularBrightness", .5f);
		
		
		if(doBend){
			Shader.SetGlobalFloat("_StartDist",0f);
			Shader.SetGlobalFloat("_BendLRAmount",-.001f);
			Shader.SetGlobalFloat("_BendUDAmount",-.0012f);
			Shader.SetGlobalFloat("_PinchAmount",.0001f);
			Shader.SetGlobalFloat("_PinchStart",0f);
		}else{
			Shader.SetGlobalFloat("_StartDist",0f);
			Shader.SetGlobalFloat("_BendLRAmount",0f);
			Shader.SetGlobalFloat("_BendUDAmount",0f);
			Shader.SetGlobalFloat("_PinchAmount",0f);
			Shader.SetGlobalFloat("_PinchStart",0f);
		}

	}
}
