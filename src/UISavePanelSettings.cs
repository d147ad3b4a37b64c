/*
 * On click, writes each listed object's checkbox state as "1.0" or "0.0", and its label text, into
 * UIDataStore under the object's name. It then saves that table.
 */
using UnityEngine;

public class UISavePanelSettings : MonoBehaviour
{
	public string file;
	public string Value = "value";
	public GameObject[] SaveObjects;
	
	private void OnClick()
	{
		foreach(GameObject child in SaveObjects)
		{

			UICheckbox check = child.GetComponent<UICheckbox>();
			if(check)
			{				
				string checkedValue = check.isChecked?"1.0":"0.0";
				
				UIDataStore.SetItem(file,check.name, Value, checkedValue);
			}
			
			UILabel label = child.GetComponent<UILabel>();
			if(label)
			{
				UIDataStore.SetItem(file, label.name, Value, label.text);
			}
		}
		
		UIDataStore.SaveTable(file);
	}
}
