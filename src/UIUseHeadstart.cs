using UnityEngine;

/// <summary>
/// The head start button of the run HUD: registers itself with Game and shows how many head starts the player owns;
/// a press during play spends one and throws the runner ahead.
/// </summary>
public class UIUseHeadstart : MonoBehaviour
{
	void Awake()
	{
		Game.AssignHeadStart(this);
	}

	void OnPress(bool isPressed)
	{
		if (isPressed && Game.state == GameState.gamePlay && Game.profile.GetConsumablePowerupCount(ePowerupType.headStart) > 0)
		{
			new Inventory().UsePowerup(ePowerupType.headStart);
			Game.run.HeadStartStart();
			UpdateCount();
		}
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
