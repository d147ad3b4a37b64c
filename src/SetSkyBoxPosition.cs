/*
 * Each frame, scrolls the skybox front and right textures vertically with this object's height: y
 * times 0.012, minus 0.05.
 */
using UnityEngine;

public class SetSkyBoxPosition : MonoBehaviour 
{
	private Skybox skyBox;
	
	void Start () 
	{
		skyBox = this.GetComponent<Skybox>();
	}
	
	void Update () 
	{
		skyBox.material.SetTextureOffset("_FrontTex", new Vector2(0, transform.position.y* 0.012f - 0.05f));
		skyBox.material.SetTextureOffset("_RightTex", new Vector2(0, transform.position.y* 0.012f - 0.05f));
	}
}
