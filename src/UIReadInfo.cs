/*
 * At start, fills whichever UILabel, UISlider, UICheckbox or UISprite sits on this object with one
 * value read from UIDataStore by Table, Key and Value.
 */
using UnityEngine;

public class UIReadInfo : MonoBehaviour 
{
	private UILabel label;
	private UISlider slider;
	private UISprite sprite;
	private UICheckbox checkbox;
	
	public UIAtlas atlas;
	
	public string Table;
	public string Key;
	public string Value;
	
	void Start () 
	{
		string toRead = "none";
		
		if(UIDataStore.Initialized)
		{
			toRead = UIDataStore.GetItem(Table, Key, Value);
		
			// A stored "none" ends Start before any widget is touched. When the store is
			// uninitialised, "none" instead reaches the label as text.
			if(toRead == "none")
			{
				return;
			}
		}
		
		slider = gameObject.GetComponent<UISlider>();
		label = gameObject.GetComponent<UILabel>();
		checkbox = gameObject.GetComponent<UICheckbox>();
		sprite = gameObject.GetComponent<UISprite>();

		if(label != null)
		{
			label.text = toRead;
		}

		if(slider != null && toRead != "none")
		{
			slider.sliderValue = System.Convert.ToSingle(toRead);
		}
		
		if(checkbox != null && toRead != "none")
		{
			float checkedValue = System.Convert.ToSingle(toRead);
			
			checkbox.isChecked = (checkedValue > 0 ? true : false);
		}		

		if(sprite != null)
		{
			if(atlas == null)
			{
				// With no atlas assigned, the resource path comes from the same entry's "Atlas"
				// field.
				atlas = (UIAtlas)Resources.Load(UIDataStore.GetItem(Table, Key, "Atlas"),typeof(UIAtlas) );
			}
			
			sprite.atlas = atlas;
			sprite.spriteName = toRead;		
		}		
		
		
	}
	
	void Update () 
	{
	}
}
