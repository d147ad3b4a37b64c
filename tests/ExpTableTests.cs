using UnityEngine;
using Xunit;

// The level table (Data/expTable, a CSVTable) read the way the profile reads it.
public class ExpTableTests
{
	[Fact]
	public void LevelFollowsTheExpTable()
	{
		PlayerProfile.LoadExpTable();
		PlayerProfile profile = new PlayerProfile();
		SaveData.SetInt(PlayerProfile.eSaveDataKey.Exp.ToString(), 0);
		Assert.Equal(1, profile.GetLevel());
		// rows 2 and 3 hold 50 and 150: 100 exp is past level 2's threshold only
		SaveData.SetInt(PlayerProfile.eSaveDataKey.Exp.ToString(), 100);
		Assert.Equal(2, profile.GetLevel());
		// past row 99's 242550 is the top level
		SaveData.SetInt(PlayerProfile.eSaveDataKey.Exp.ToString(), 300000);
		Assert.Equal(99, profile.GetLevel());
	}
}
