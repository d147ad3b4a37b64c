using UnityEngine;

/// <summary>
/// The head start button of the run HUD: registers itself with Game and shows how many head starts the player owns.
/// </summary>
public class UIUseHeadstart : MonoBehaviour
{
	void Awake()
	{
		Game.AssignHeadStart(this);
	}

	public void UpdateCount()
	{
		UILabel label = gameObject.GetComponentInChildren<UILabel>();
		if (label != null)
		{
			label.text = Game.profile.GetConsumablePowerupCount(ePowerupType.headStart).ToString();
		}
	}
}
