/*
 * Spends one consumable powerup: it reads the saved count under the key "<type name>Count" and
 * stores that count minus one through the profile.
 */
using UnityEngine;

public class Inventory
{	
	private const string countString = "Count";

	public void UsePowerup(ePowerupType powerupType)
	{	
		string powerupTypePref = powerupType.ToString()+countString;
		int inventoryCount = SaveData.GetInt(powerupTypePref);
		
		Game.profile.SetConsumablePowerupCount(powerupType, inventoryCount - 1);
	}
}
