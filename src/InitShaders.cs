/*
 * Publishes global cubemap textures, brightness values and world-bend parameters from GameConfig
 * to every shader when the object starts.
 */
using UnityEngine;

public class InitShaders : MonoBehaviour {

	public bool doBend = true;

	// Use this for initialization
	void Start () {
		
		Texture diffTex = (Texture)Resources.Load ("Textures/Cubemaps/DiffuseEnv");
		Texture specTex = (Texture)Resources.Load ("Textures/Cubemaps/SpecularEnv");
		
		Shader.SetGlobalTexture("_DiffCube", diffTex);
		Shader.SetGlobalTexture("_SpecCube", specTex);
		Shader.SetGlobalFloat("_DiffuseBrightness", GameConfig.sDiffEnvBrightness);
		Shader.SetGlobalFloat("_SpecularBrightness", GameConfig.sSpecEnvBrightness);
		
		
		// With bending off, each bend and pinch value is set to zero globally, so shaders that
		// read these properties draw the world unbent.
		if(doBend){
			Shader.SetGlobalFloat("_StartDist",GameConfig.sStartDist);
			Shader.SetGlobalFloat("_BendLRAmount",GameConfig.sBendLfRt);
			Shader.SetGlobalFloat("_BendUDAmount",GameConfig.sBendUpDn);
			Shader.SetGlobalFloat("_PinchAmount",GameConfig.sPinchAmount);
			Shader.SetGlobalFloat("_PinchStart",GameConfig.sPinchStart);
		}else{
			Shader.SetGlobalFloat("_StartDist",0f);
			Shader.SetGlobalFloat("_BendLRAmount",0f);
			Shader.SetGlobalFloat("_BendUDAmount",0f);
			Shader.SetGlobalFloat("_PinchAmount",0f);
			Shader.SetGlobalFloat("_PinchStart",0f);
		}

	}
}
