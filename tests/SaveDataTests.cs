using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

// The profile kept in UniState and written by SaveData to runData1.dat (through runData2.dat), in a folder of its own.
// UniState and SaveData are static: each test keeps the process's states and puts them back when it ends.
[Collection("Game")]
public class SaveDataTests : IDisposable
{
	readonly string mOldPath = Environment.GetEnvironmentVariable("UNISTATE_PATH");
	readonly Dictionary<string, object> mOldStates = UniState.DumpStates();
	readonly bool mOldTamper = SaveData.mTamperDetected;
	readonly string mFolder = Path.Combine(Path.GetTempPath(), "savedata-" + Guid.NewGuid().ToString("N"));
	readonly PlayerProfile mProfile = new PlayerProfile();

	public SaveDataTests()
	{
		Environment.SetEnvironmentVariable("UNISTATE_PATH", mFolder);
		UniState.Flush();
		SaveData.Load(); // nothing there yet; a load must come before Save writes
	}

	public void Dispose()
	{
		UniState.Flush();
		foreach (KeyValuePair<string, object> state in mOldStates)
			UniState.AddState(state.Key, state.Value);
		SaveData.mTamperDetected = mOldTamper;
		Environment.SetEnvironmentVariable("UNISTATE_PATH", mOldPath);
		Directory.Delete(mFolder, true);
	}

	// What a player sets in one run, saved; then a start with an empty store loads it back.
	void SaveProfileAndRestart()
	{
		mProfile.SetCoins(1234);
		SaveData.SetInt(PlayerProfile.eSaveDataKey.TotalStars.ToString(), 7);
		mProfile.SetPowerupLevel(ePowerupType.magnet.ToString(), 3);
		mProfile.SetConsumablePowerupCount(ePowerupType.headStart, 2);
		SaveData.SetInt(PlayerProfile.eSaveDataKey.CurrentTeam.ToString(), 5);
		mProfile.UnlockJersey(5);
		mProfile.SetPlayerName("ANNA");
		SaveData.Save();
		UniState.Flush();
	}

	[Fact]
	public void ProfileSurvivesARestart()
	{
		SaveProfileAndRestart();
		SaveData.Load();

		Assert.False(SaveData.mTamperDetected);
		Assert.Equal(1234, mProfile.GetCoins());
		Assert.Equal(7, mProfile.GetStars());
		Assert.Equal(3, mProfile.GetPowerupLevel(ePowerupType.magnet));
		Assert.Equal(2, mProfile.GetConsumablePowerupCount(ePowerupType.headStart));
		Assert.Equal(5, mProfile.GetTeam());
		Assert.True(mProfile.JerseyIsOwned(5));
		Assert.Equal("ANNA", mProfile.GetPlayerName());
	}

	// A changed save file is refused: the backup takes its place; when that is changed too, the profile starts afresh.
	[Fact]
	public void ChangedFileIsDetected()
	{
		SaveProfileAndRestart();
		string main = Path.Combine(mFolder, "runData1.dat");
		string backup = Path.Combine(mFolder, "runData2.dat");
		byte[] bytes = File.ReadAllBytes(main);
		bytes[bytes.Length - 1] ^= 1;
		File.WriteAllBytes(main, bytes);

		SaveData.Load();
		Assert.False(SaveData.mTamperDetected);
		Assert.Equal(1234, mProfile.GetCoins());

		UniState.Flush();
		File.WriteAllBytes(backup, bytes);
		SaveData.Load();
		Assert.True(SaveData.mTamperDetected);
		Assert.False(SaveData.HasKey(PlayerProfile.eSaveDataKey.TotalCoins.ToString()));
		Assert.False(File.Exists(main));
	}

	// LoadGame's wipeSave, or a save with every key gone: nothing of the old profile comes back on the next start.
	[Fact]
	public void WipeSaveLeavesNothingToLoad()
	{
		SaveProfileAndRestart();
		SaveData.Load();
		SaveData.Delete();
		SaveData.Load();

		Assert.False(SaveData.HasKey(PlayerProfile.eSaveDataKey.TotalCoins.ToString()));
		Assert.Equal(string.Empty, mProfile.GetPlayerName());

		SaveProfileAndRestart();
		SaveData.Save();
		SaveData.Load();
		Assert.False(SaveData.HasKey(PlayerProfile.eSaveDataKey.TotalCoins.ToString()));
	}
}
