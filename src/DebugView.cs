using UnityEngine;

/// <summary>
/// Debug switches on the Game object, the counterparts of LoadGame's debug flags: skipTutorial marks the tutorial
/// done at start, restartTutorial restarts it at every run start (Game.ChangeState), WipePowerups clears every
/// powerup level and stock.
/// </summary>
public class DebugView : MonoBehaviour
{
	public bool skipTutorial = false;
	public bool restartTutorial = false;

	public void SkipTutorial()
	{
		if (skipTutorial)
		{
			SaveData.SetInt(PlayerProfile.eSaveDataKey.TutorialCompleted.ToString(), 1);
			Game.tutorial.CheckForTutorial();
		}
	}

	public static void WipePowerups()
	{
		for (int i = 0; i < (int)ePowerupType.count; i++)
		{
			ePowerupType type = (ePowerupType)i;
			Game.profile.SetPowerupLevel(type.ToString(), 0);
			Game.profile.SetConsumablePowerupCount(type, 0);
		}
	}
}
