/*
 * Mirrors text typed into a UIInput onto a TextMesh while the player edits a name or number. A
 * press turns mirroring on, clears placeholder text, sets the preview animator state and refreshes
 * the customization preview. UpdatePlayerName or UpdatePlayerNumber clears mInputtingText, which
 * stops the per-frame copy in Update.
 */
using UnityEngine;

public class UIPlayerTextChanged : MonoBehaviour 
{	
	public GameObject textFieldObject;
	public GameObject textObject;
	public previewPlayerState previewState = previewPlayerState.NONE;

	public enum DataType
	{
		String,
		Int,
		Float
	}
	
	public DataType dataType;
	public GameObject GetJerseyPopup;
	public GameObject PlayerRenderSprite;
	
	public string PlayerRenderSpritePath;
	
	private UILabel label;
	private UIInput input;
	
	private TextMesh textMesh;
	private Animator animator;
	
	private bool mInputtingText = false;

	void Start () 
	{
		if(!string.IsNullOrEmpty(PlayerRenderSpritePath) && PlayerRenderSprite == null)
		{
			PlayerRenderSprite = RunUI.GetGameHud().Find(PlayerRenderSpritePath).gameObject;
		}
		
		input = GetComponent<UIInput>();
		textMesh = textObject.GetComponent<TextMesh>();
		animator = GameObject.Find("ContinuePlayerMesh").GetComponent<Animator>();
	}

	void OnPress (bool isPressed) 
	{
		if (isPressed) 
		{
			mInputtingText = true;
	
			// The placeholders ("NAME" for the text keyboard, "0" for the number pad) are cleared
			// so that typing replaces them instead of appending to them.
			if ((input.type == UIInput.KeyboardType.ASCIICapable && input.text == "NAME") ||
				(input.type == UIInput.KeyboardType.NumberPad && input.text == "0"))
			{
				input.text = string.Empty;
				input.label.text = string.Empty;
			}
			
			if(animator)
			{
				animator.SetInteger("State", (int)previewState);
			}
			
			Customize.PreviewCustomization(Customize.previewJerseyIndex);
		}
	}
	
	void UpdatePlayerName()
	{
		mInputtingText = false;	
	}
	
	void UpdatePlayerNumber()
	{
		mInputtingText = false;	
	}
	
	void Update()
	{
		if (mInputtingText)
		{
			UpdateTextMesh();
		}
	}	
	
	public void UpdateTextMesh()
	{
		if(textMesh != null)
		{
			if(dataType == DataType.String)
			{
				textMesh.text = input.text;	
			}
			
			// Int text is copied only when it parses, so "12a" leaves the mesh on the last valid
			// value. A Float dataType matches neither branch, so the mesh is left unchanged.
			if(dataType == DataType.Int)
			{
				int value = 0;
				if(int.TryParse(input.text,out value))
				{
					textMesh.text = input.text;	
				}
			}
		}
	}
}
