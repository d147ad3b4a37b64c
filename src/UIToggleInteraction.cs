using UnityEngine;

//mostly used with the checkbox to toggle buttons off and on
public class UIToggleInteraction : MonoBehaviour 
{
	public GameObject[] buttonsToToggle;
	public UIButton[] buttons;	
	public bool state;//true = enable / false = disable
	
	public void OnClick()
	{
		foreach (UIButton button in buttons)
		{
			if (button != null)
			{
				button.isEnabled = state;
			}
		}
	}

	// Use this for initialization
	void Start () 
	{
		// Caches each object's UIButton once; an object without one leaves a null entry, which
		// OnClick skips.
		int i = 0;
		buttons = new UIButton[buttonsToToggle.Length];
		foreach (GameObject obj in buttonsToToggle)
		{
			buttons[i++] = obj.GetComponent<UIButton>();
		}
	}
}//class
