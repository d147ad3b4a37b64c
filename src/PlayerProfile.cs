/*
 * Wraps the player's saved state, kept in SaveData under string keys. Most keys are eSaveDataKey
 * member names, some with a team id, jersey index or suffix appended. Almost every getter and
 * setter reads or writes SaveData on each call; the exceptions are the five promo unlock flags,
 * which Init caches in fields and the Unlock and Reset methods keep in step. Init must run before
 * the promo queries, and LoadExpTable before GetLevel, because expTable is static and filled only
 * on demand. Powerup purchases check the coin balance, spend through SpendCoins, raise the stored
 * level or count, then report to an analytics object looked up by name. OnDeathSave folds a
 * finished run into the saved records and totals.
 */
using UnityEngine;
using System;

public class PlayerProfile
{
    /// <summary>
    /// The member names become the saved key strings through ToString(), so renaming a member
    /// orphans whatever was saved under the old name. Reordering members is harmless, because no
    /// key uses the numeric value.
    /// </summary>
    public enum eSaveDataKey
    {
        TotalCoins,
        TotalStars,
        TotalYards,
        TotalSessions,
        HighestYards,
        HighestStars,
		HighestScore,
		DailyHighestScoreTeam, // only the key, the teams will be appended to make the key unique
		OfflineDailyHighestScoreTeam, // only the key, the teams will be appended to make the key unique
        OfflineTeamIds,
        ContinueCounter,
        Jersey,
        CurrentTeam,
        CurrentTeamRank,
        BribeRixPromoGrippyGloves,
        BribeRixPromoJumpyShoes,
        BribeRixPromoBreakableBoost,
        BribeRixPromoFreeGame,
        BribeRixPromoDistanceBoost,
        PowerUpBundlePurchased,
        TutorialCompleted,
        SolleviaPlayerId,
        AccountName,
		PlayerName,
        PlayerNumber,
        LastPersonalLeaderboardString, // GMT yyyy-MM-dd HH:mm:ss  
		LastDailyTeamLeaderboardString,
		LastWeeklyTeamLeaderboardString,
		LastSeasonalTeamLeaderboardString,
        LastTeamContributionTime,
        LastTweakTableString,
        Volume,
        Exp,
        TotalBreakables,
        CurrentWordToCollect,
        LettersCollected,
        CoinDoublerPurchased,
		PGServerCoins,
		PGServerStars,
        CurrentEndOfDayTimestamp,
        ClientServerGmtTimeOffset
    };

    /// <summary>
    /// Appended to an ePowerupType name to form the consumable count key, so that key stays apart
    /// from the bare type name that holds the upgrade level. For example, type X is counted under
    /// "XCount".
    /// </summary>
    private const string consumablePowerupCountSuffix = "Count";

    public int tutorialStep;//assigned from PlayerProfile.eSaveDataKey.TutorialCompleted

    /// <summary>
    /// Shared by all instances and null until LoadExpTable runs. Rows are keyed by the level number
    /// as text, and the column read is "totalExp".
    /// </summary>
    private static CSVTable expTable;

    //These are set to true if player unlocks these at least once via the Shop
    private bool mBribeRixPromoGrippyGloves;
    private bool mBribeRixPromoJumpyShoes;
    private bool mBribeRixPromoBreakableBoost;
    private bool mBribeRixPromoFreeGame;
    private bool mBribeRixPromoDistanceBoost;

    //True if the player picks up a corresponding item during a run and plans to use it (persists across deaths)
    public bool mBribeRixFreeContinueUseNext;
    public bool mBribeRixGrippyGlovesUseNext;
    public bool mBribeRixBreakableBoostUseNext;
    public bool mBribeRixDistanceBoostUseNext;
    public bool mBribeRixJumpyShoesUseNext;

    public PlayerProfile()
    {
    }

    /// <summary>
    /// Caches the five unlock flags, where any stored value above zero counts as unlocked. It then
    /// seeds defaults only where nothing was ever written: the name "RUSHER", starting coins and
    /// stars from GameConfig, a placeholder account name and player id 0. The time offset is reset
    /// to 0 and jersey 0 is marked owned on every call.
    /// </summary>
    public void Init()
    {
		//If a Gold Arches item is unlocked, hold this as bool and don't check PlayerPrefs every tick
	    mBribeRixPromoGrippyGloves = SaveData.GetInt(PlayerProfile.eSaveDataKey.BribeRixPromoGrippyGloves.ToString()) > 0 ? true : false;
	    mBribeRixPromoJumpyShoes = SaveData.GetInt(PlayerProfile.eSaveDataKey.BribeRixPromoJumpyShoes.ToString()) > 0 ? true : false;
	    mBribeRixPromoBreakableBoost = SaveData.GetInt(PlayerProfile.eSaveDataKey.BribeRixPromoBreakableBoost.ToString()) > 0 ? true : false;
	    mBribeRixPromoFreeGame = SaveData.GetInt(PlayerProfile.eSaveDataKey.BribeRixPromoFreeGame.ToString()) > 0 ? true : false;
	    mBribeRixPromoDistanceBoost = SaveData.GetInt(PlayerProfile.eSaveDataKey.BribeRixPromoDistanceBoost.ToString()) > 0 ? true : false;
		
	    // default player name
	    if (GetPlayerName().CompareTo(string.Empty) == 0)
	    {
		    SetPlayerName("RUSHER");
	    }
        // Tests whether the key exists, not its value, so a player who has spent down to zero
        // coins is not given the starting amount again.
        if(!SaveData.HasKey(PlayerProfile.eSaveDataKey.TotalCoins.ToString()))
        {
            AddCoins(GameConfig.sStartingCoins);
        }
        if(!SaveData.HasKey(PlayerProfile.eSaveDataKey.TotalStars.ToString()))
        {
            AddStars(GameConfig.sStartingStars);
        }
        if(!SaveData.HasKey(PlayerProfile.eSaveDataKey.AccountName.ToString()))
        {
             SetAccountName("name");
        }
        if(!SaveData.HasKey(PlayerProfile.eSaveDataKey.SolleviaPlayerId.ToString()))
        {
            SetSolleviaPlayerId(0);
        }

        // Overwritten to 0 on every Init, so an offset from a previous session is dropped until
        // SetClientServerGmtTimeOffset is called again.
        SaveData.SetInt(PlayerProfile.eSaveDataKey.ClientServerGmtTimeOffset.ToString(), 0);

        // Runs on every Init, so JerseyIsOwned(0) is true from then on.
        UnlockJersey(0);

    }

    /// <summary>
    /// Parses the Resources asset at Data/expTable with CSVTable only when the table is still null.
    /// Later calls do nothing, so the file is read once per process.
    /// </summary>
    public static void LoadExpTable()
    {
        if (PlayerProfile.expTable == null)
        {
            TextAsset expTableData = (TextAsset)Resources.Load("Data/expTable");
            PlayerProfile.expTable = new CSVTable(expTableData.text);

        }
    }


    /////////////////////////////////////
    /// 
    /// <summary>
    /// Volume
    /// </summary>

    public bool IsVolumeSet()
    {
        // "VolumeSet" is a literal key outside the enum. It is a separate flag that VolumeSet()
        // sets to 1, distinct from the stored Volume value.
        if(SaveData.GetInt("VolumeSet") > 0)
            return true;

        return false;
    }

    public void VolumeSet()
    {
        SaveData.SetInt("VolumeSet", 1);
    }

    public void SetVolume(float volume)
    {
        SaveData.SetFloat(eSaveDataKey.Volume.ToString(), volume);
    }

    public float GetVolume()
    {
        // Returns 1 when no volume has ever been stored.
        if(SaveData.HasKey(eSaveDataKey.Volume.ToString()))
        {
            return SaveData.GetFloat(eSaveDataKey.Volume.ToString());
        }
        else
        {
            return 1;
        }
    }
    //
    /////////////////////////////////////

	public void OnDeathSave(int _numYards, int _numStars)
    {

		// Folds one finished run into the saved records. Per-run bests for yards, stars and score
		// are replaced only when strictly greater; yard and breakable totals are accumulated; exp
		// is added. Score and breakables come from Game.run.score rather than from the parameters,
		// so call this while that run's score is still current.
		int highestYards = GetLongestRun();
        
		// longest run
        if(_numYards > highestYards)
            SetLongestRun(_numYards);

        // stars collected in single run
        int highestStars = SaveData.GetInt(eSaveDataKey.HighestStars.ToString());
        if(_numStars > highestStars)
            SaveData.SetInt(eSaveDataKey.HighestStars.ToString(), _numStars);
		
		// high score
		int highestScore = SaveData.GetInt(eSaveDataKey.HighestScore.ToString());
		int currScore = Game.run.score.GetScore();
		if (currScore > highestScore)
			SaveData.SetInt(eSaveDataKey.HighestScore.ToString(), currScore);
		
		// total yards
		int totalYards = SaveData.GetInt(eSaveDataKey.TotalYards.ToString());
		int newTotalYards = _numYards + totalYards;
		SaveData.SetInt(eSaveDataKey.TotalYards.ToString(), newTotalYards);
		
		// total breakables
		int currentBreakables = Game.run.score.breakables;
		int totalBreakables = SaveData.GetInt(eSaveDataKey.TotalBreakables.ToString());
		int newTotalBreakables = currentBreakables + totalBreakables; 
		SaveData.SetInt(eSaveDataKey.TotalBreakables.ToString(), newTotalBreakables);
        
		// exp
		int exp = (int)(_numYards * 0.02) + 10;
		int currentExp = GetExp();
		SaveData.SetInt(eSaveDataKey.Exp.ToString(), exp+ currentExp);
    }

    public int GetExp()
    {
        return SaveData.GetInt(eSaveDataKey.Exp.ToString());
    }

    public int GetLevel()
    {
        // Stays 99 if no row up to 99 exceeds exp, so a player past every listed threshold reports
        // the top level. Needs LoadExpTable to have run first.
        int exp = GetExp();
        int level = 99;
        // Scans rows 1 to 99 in order and stops at the first row whose cumulative totalExp exceeds
        // the player's exp, reporting one level below it. For example, if row 1 held 0 and row 2
        // held 100, exp 50 would stop at i = 2 and return level 1. Exp below row 1's value returns
        // 0.
        for (int i = 1, iMax = 100; i < iMax; ++i)
        {
            // int.Parse throws FormatException if a totalExp cell is not an integer.
            int totalExp = int.Parse(expTable[i.ToString()]["totalExp"]);
            if (totalExp > exp)
            {
                level = i -1;
                break;
            }
        }

        return level;
    }

    public void SetAccountName(string name)
    {
        SaveData.SetString(eSaveDataKey.AccountName.ToString(), name);
    }

    public string GetAccountName()
    {
        return SaveData.GetString(eSaveDataKey.AccountName.ToString());
    }

    public void SetCurrentWordToCollect(string wordToCollect)
    {
        SaveData.SetString(eSaveDataKey.CurrentWordToCollect.ToString(), wordToCollect);
    }

    public string GetCurrentWordToCollect()
    {
        return SaveData.GetString(eSaveDataKey.CurrentWordToCollect.ToString());
    }

    public void SetLettersCollected(string lettersCollected)
    {
        SaveData.SetString(eSaveDataKey.LettersCollected.ToString(), lettersCollected);
    }

    public string GetLettersCollected()
    {
        return SaveData.GetString(eSaveDataKey.LettersCollected.ToString());
    }

    public bool GetCoinDoublerPurchased()
    {
        // Only a stored value of exactly 1 counts as purchased, unlike the promo flags, which
        // accept any positive value.
        return (SaveData.GetInt(eSaveDataKey.CoinDoublerPurchased.ToString()) == 1);
    }

    public void SetCoinDoublerPurchased()
    {
        SaveData.SetInt(eSaveDataKey.CoinDoublerPurchased.ToString(), 1);
    }

    public int GetBreakables()
    {
        return SaveData.GetInt(eSaveDataKey.TotalBreakables.ToString());
    }

    public int GetHighScore()
    {
        return SaveData.GetInt(eSaveDataKey.HighestScore.ToString());
    }
    
    /// <summary>
    /// Writes unconditionally, with no comparison against the current best, unlike OnDeathSave.
    /// </summary>
    public void SetHighScore(int highScore)
    {
        SaveData.SetInt(eSaveDataKey.HighestScore.ToString(), highScore);
    }

    /// <summary>
    /// The key is the enum name with the team id appended; for team 7 it is
    /// "DailyHighestScoreTeam7". Online and offline scores are kept under separate keys for each
    /// team.
    /// </summary>
    public int GetHighestDailyTeamScore(int teamId)
    {
		return SaveData.GetInt(eSaveDataKey.DailyHighestScoreTeam.ToString() + teamId.ToString());
	}

    public int GetOfflineHighestDailyTeamScore(int teamId)
    {
		return SaveData.GetInt(eSaveDataKey.OfflineDailyHighestScoreTeam.ToString() + teamId.ToString());
	}

	/// <summary>
	/// Overwrites whatever is stored; the caller decides whether the score is actually a new best.
	/// </summary>
	public void SetHighestDailyTeamScore(int teamId, int score)
    {
        SaveData.SetInt(eSaveDataKey.DailyHighestScoreTeam.ToString() + teamId.ToString(), score); 
    }

    public void SetOfflineHighestDailyTeamScore(int teamId, int score)
    {
        SaveData.SetInt(eSaveDataKey.OfflineDailyHighestScoreTeam.ToString() + teamId.ToString(), score); 
    }

    public int GetLongestRun()
    {
        return SaveData.GetInt(eSaveDataKey.HighestYards.ToString());
    }
    public void SetLongestRun(int yards)
    {
        SaveData.SetInt(eSaveDataKey.HighestYards.ToString(), yards);
    }

    public void IncrementTotalSessions()
    {
        // Reads the current count and writes back one more, with no other bookkeeping.
        SaveData.SetInt(eSaveDataKey.TotalSessions.ToString(), GetTotalSessions() + 1);
    }

    public int GetTotalSessions()
    {
        return SaveData.GetInt(eSaveDataKey.TotalSessions.ToString());
    }

    /// <summary>
    /// Valid means non-null and different from the default "RUSHER" that Init assigns. An empty
    /// string also passes, since only null and the default are rejected.
    /// </summary>
    public bool IsPlayerNameValid()
    {
		string playerName = GetPlayerName(); 
		if (playerName != null && playerName.CompareTo("RUSHER") != 0)
        	return true;

		return false;
    }

    public int GetMaxPowerupLevel()
    {
        return 6;
    }

    /// <summary>
    /// The upgrade level is stored under the bare type name, the same key that SavePowerup writes.
    /// </summary>
    public int GetPowerupLevel(ePowerupType _type)
    {
        return SaveData.GetInt(_type.ToString());
    }
    
    /// <summary>
    /// Takes the key text directly, for callers that hold the type name as a string.
    /// </summary>
    public int GetPowerupLevel(string _type)
    {
        return SaveData.GetInt(_type);
    }
    
    public void SetPowerupLevel(string _type, int level)
    {
        SaveData.SetInt(_type, level);
    }
    
    /// <summary>
    /// Buys the next level only when the current level is 0 to 4, so 5 is the highest level
    /// reachable here. The cost is powerUpCostPerLevel indexed by the current level; at level 2,
    /// entry [2] is charged and the level becomes 3. Returns false, charging nothing, when at the
    /// cap or short of coins.
    /// </summary>
    public bool PurchasePowerupLevel(ePowerupType _type)
    {
        int level = GetPowerupLevel(_type);

        if (level >= 0 && level < 5)
        {
            int cost = MarketCost.powerUpCostPerLevel[level];
            int coinCount = GetCoins();
            if (coinCount >= cost)
            {
                // This cannot fail, because the balance was just checked against the same cost.
                SpendCoins(cost);
                SaveData.SetInt(_type.ToString(), level + 1);            

                // Analytics fire only if an object named GA_SystemTracker exists in the scene. The
                // purchase itself is saved either way.
                GameObject gaGobj = GameObject.Find("GA_SystemTracker");
                if(gaGobj)
                {
                    GA_GameObjectManager gaGobjManager = gaGobj.GetComponent<GA_GameObjectManager>();
                    gaGobjManager.AnalyticEventCoinPurchase(_type, level + 1);
                }

                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Every purchase charges the same flat cost from MarketCost and adds one to the type's "Count"
    /// key. Analytics receive the new count.
    /// </summary>
    public bool PurchaseConsumablePowerup(ePowerupType _type)
    {
        // cost stays the same (rather than being multiplied accordingly)
        int cost = MarketCost.GetConsumablePowerUpCost(_type);
        int coinCount = GetCoins();
        if (coinCount >= cost)
        {
            SpendCoins(cost);            
            int powerupCount = GetConsumablePowerupCount(_type) + 1;
            SetConsumablePowerupCount(_type, powerupCount);    

            GameObject gaGobj = GameObject.Find("GA_SystemTracker");
            if(gaGobj)
            {
                GA_GameObjectManager gaGobjManager = gaGobj.GetComponent<GA_GameObjectManager>();
                gaGobjManager.AnalyticEventCoinPurchase(_type, powerupCount);
            }

            return true;
        }
        return false;
    }

    public bool PurchaseTeamContribution(int contribution)
    {
        // The team is read through Game.profile rather than this instance. A stored team id of
        // zero or below means no team is set.
        if (Game.profile.GetTeam() <= 0)
        {
            // The IsShowing check keeps repeated attempts from stacking copies of the same dialog.
            if (!UIMessageDialog.IsShowing(MessageDialogType.NoTeamForContribution))
            {
                UIMessageDialog.Show(MessageDialogType.NoTeamForContribution,
                                    "You must first select a team in player settings!",
                                    true);
            }

            return false;
        }

        int coinCount = GetCoins();
        if (coinCount >= contribution)
        {
            // Only coins are removed and a timestamp recorded; this method sends the contribution
            // nowhere else.
            SpendCoins(contribution);

            // The time is stored with DateTime.ToString in the current culture and read back
            // through GetLastTime's DateTime.Parse.
            SetLastTeamContributionTime(System.DateTime.Now);
            return true;
        }
        return false;
    }



    public int GetConsumablePowerupCount(ePowerupType powerupType)
    {
        string key = powerupType.ToString() + consumablePowerupCountSuffix;
        return SaveData.GetInt(key);
    }
    public void SetConsumablePowerupCount(ePowerupType powerupType, int count)
    {
        string key = powerupType.ToString() + consumablePowerupCountSuffix;
        SaveData.SetInt(key, count);
    }

    /// <summary>
    /// Adds without any bounds check, so a negative amount lowers the balance with no floor.
    /// </summary>
    public void AddCoins(int _amount)
    {
        int coinCount = SaveData.GetInt(eSaveDataKey.TotalCoins.ToString());
        coinCount += _amount;
        SaveData.SetInt(eSaveDataKey.TotalCoins.ToString(), coinCount);
    }

    public bool SpendCoins(int _amount)
    {
        int coinCount = GetCoins();
        // Refuses and leaves the balance unchanged when it is too small. With 30 coins, spending
        // 50 returns false and 30 remain.
        if (coinCount < _amount)
        {
            return false;
        }
        coinCount -= _amount;
        SaveData.SetInt(eSaveDataKey.TotalCoins.ToString(), coinCount);
        return true;
    }

    public int GetCoins()
    {
        return SaveData.GetInt(eSaveDataKey.TotalCoins.ToString());
    }

    public void SetCoins(int _amount)
    {
        SaveData.SetInt(eSaveDataKey.TotalCoins.ToString(), _amount);
    }

    /// <summary>
    /// Star changes also push the new total into HUDElements["stars"] while a run's HUD dictionary
    /// exists. Coin changes do not. Game.run itself is dereferenced, so it must be set.
    /// </summary>
    public void AddStars(int _amount)
    {
        int starCount = SaveData.GetInt(eSaveDataKey.TotalStars.ToString());
        starCount += _amount;
        SaveData.SetInt(eSaveDataKey.TotalStars.ToString(), starCount);

		// update the HUD
		if(Game.run.HUDElements != null)
			Game.run.HUDElements["stars"] = Game.profile.GetStars();
    }

    public bool SpendStars(int _amount)
    {
        int starCount = GetStars();
        if (starCount < _amount)
        {
            return false;
        }
        starCount -= _amount;
        SaveData.SetInt(eSaveDataKey.TotalStars.ToString(), starCount);

		// update the HUD
		if(Game.run.HUDElements != null)
			Game.run.HUDElements["stars"] = Game.profile.GetStars();

        return true;
    }

    public int GetStars()
    {
        return SaveData.GetInt(eSaveDataKey.TotalStars.ToString());
    }

    public void SetStars(int _amount)
    {
        SaveData.SetInt(eSaveDataKey.TotalStars.ToString(), _amount);

		// update the HUD
		if(Game.run.HUDElements != null)
			Game.run.HUDElements["stars"] = Game.profile.GetStars();
    }

    /// <summary>
    /// A generic integer read for any enum key, meaningful only for keys saved with SetInt.
    /// </summary>
    public int Get(eSaveDataKey _key)
    {
        return SaveData.GetInt(_key.ToString());
    }

    //Promo Stuff
    public bool BribeRixPromoFreeGameActive()
    {
        // The *Active methods report the per-run UseNext fields, not the saved unlocks. The
        // FreeGame query maps to mBribeRixFreeContinueUseNext.
        return mBribeRixFreeContinueUseNext;
    }


    public bool BribeRixPromoGrippyGlovesActive()
    {
        return mBribeRixGrippyGlovesUseNext;
    }
    

    public bool BribeRixPromoBreakableBoostActive()
    {
        return mBribeRixBreakableBoostUseNext;
    }
    

    public bool BribeRixPromoDistanceBoostActive()
    {
        return mBribeRixDistanceBoostUseNext;
    }
    

    public bool BribeRixPromoJumpyShoesActive()
    {
        return mBribeRixJumpyShoesUseNext;
    }

    /// <summary>
    /// True if any one of the five cached unlock flags is set. It reflects SaveData as of Init,
    /// plus any later Unlock or Reset calls on this instance.
    /// </summary>
    public bool BribeRixPromoGoldenArchesActive()
    {
        return mBribeRixPromoGrippyGloves ||
            mBribeRixPromoJumpyShoes ||
            mBribeRixPromoBreakableBoost ||
            mBribeRixPromoFreeGame ||
            mBribeRixPromoDistanceBoost;
    }
        
    public bool IsBribeRixPromoUnlockedGrippyGloves()
    {
        return mBribeRixPromoGrippyGloves;
    }

    public bool IsBribeRixPromoUnlockedJumpyShoes()
    {   
        return mBribeRixPromoJumpyShoes;
    }

    public bool IsBribeRixPromoUnlockedBreakableBoost()
    {   
        return mBribeRixPromoBreakableBoost;
    }

    public bool IsBribeRixPromoUnlockedFreeGame()
    {   
        return mBribeRixPromoFreeGame;
    }

    public bool IsBribeRixPromoUnlockedDistanceBoost()
    {   
        return mBribeRixPromoDistanceBoost;
    }

    public void UnlockBribeRixPromoGrippyGloves()
    {
        // Writes both the saved key and the cached field, so later queries agree without reading
        // SaveData again.
        SaveData.SetInt(eSaveDataKey.BribeRixPromoGrippyGloves.ToString(), 1);
        mBribeRixPromoGrippyGloves = true;
    }

    public void UnlockBribeRixPromoJumpyShoes()
    {
        SaveData.SetInt(eSaveDataKey.BribeRixPromoJumpyShoes.ToString(), 1);
        mBribeRixPromoJumpyShoes = true;
    }

    public void UnlockBribeRixPromoBreakableBoost()
    {
        SaveData.SetInt(eSaveDataKey.BribeRixPromoBreakableBoost.ToString(), 1);
        mBribeRixPromoBreakableBoost = true;
    }

    public void UnlockBribeRixPromoFreeGame()
    {
        SaveData.SetInt(eSaveDataKey.BribeRixPromoFreeGame.ToString(), 1);
        mBribeRixPromoFreeGame = true;
    }

    public void UnlockBribeRixPromoDistanceBoost()
    {
        SaveData.SetInt(eSaveDataKey.BribeRixPromoDistanceBoost.ToString(), 1);
        mBribeRixPromoDistanceBoost = true;
    }

    /// <summary>
    /// Sets all five unlocks and the bundle flag, then looks up the start button by its path under
    /// the game HUD and unlocks it directly.
    /// </summary>
    public void PurchasePowerUpBundle()
    {
        //Unlock all five items and the Start Button at once
        UnlockBribeRixPromoGrippyGloves();
        UnlockBribeRixPromoJumpyShoes();
        UnlockBribeRixPromoBreakableBoost();
        UnlockBribeRixPromoFreeGame();
        UnlockBribeRixPromoDistanceBoost();
        SaveData.SetInt(eSaveDataKey.PowerUpBundlePurchased.ToString(), 1);

        //Unlock the START button
        GameObject startButtonObject = RunUI.GetGameHud().Find("_Panel Main/StartButtonSelector").gameObject;
        if (startButtonObject != null) 
        {
            UILorreVexButtonSwitch lorreVexButtonSwitch = startButtonObject.GetComponent<UILorreVexButtonSwitch>();
            lorreVexButtonSwitch.unLocked = true; //Set it to unlocked in case they get the whole bundle at once
            lorreVexButtonSwitch.DoUnlock(); //Make it appear
        }
    }

    public bool PowerUpBundlePurchased()
    {
        // The bundle counts as owned either through its own flag or when all five items were
        // unlocked one by one. This reads SaveData directly rather than the cached fields.
        if (SaveData.GetInt(eSaveDataKey.PowerUpBundlePurchased.ToString()) > 0) {
            return true;
        }
        else if (SaveData.GetInt(eSaveDataKey.BribeRixPromoGrippyGloves.ToString()) > 0 &&
            SaveData.GetInt(eSaveDataKey.BribeRixPromoJumpyShoes.ToString()) > 0 &&
            SaveData.GetInt(eSaveDataKey.BribeRixPromoBreakableBoost.ToString()) > 0 &&
            SaveData.GetInt(eSaveDataKey.BribeRixPromoFreeGame.ToString()) > 0 &&
            SaveData.GetInt(eSaveDataKey.BribeRixPromoDistanceBoost.ToString()) > 0) {
            return true;
        }
        else {
            return false;
        }
    }
    
    public void ResetBribeRixPromotions()
    {
        // Clears the five unlocks but leaves PowerUpBundlePurchased set, so
        // PowerUpBundlePurchased() can still return true afterwards.
        SaveData.SetInt(eSaveDataKey.BribeRixPromoGrippyGloves.ToString(), 0);
        mBribeRixPromoGrippyGloves = false;
        SaveData.SetInt(eSaveDataKey.BribeRixPromoJumpyShoes.ToString(), 0);
        mBribeRixPromoJumpyShoes = false;
        SaveData.SetInt(eSaveDataKey.BribeRixPromoBreakableBoost.ToString(), 0);
        mBribeRixPromoBreakableBoost = false;
        SaveData.SetInt(eSaveDataKey.BribeRixPromoFreeGame.ToString(), 0);
        mBribeRixPromoFreeGame = false;
        SaveData.SetInt(eSaveDataKey.BribeRixPromoDistanceBoost.ToString(), 0);
        mBribeRixPromoDistanceBoost = false;
    }

    public bool IsSpecificBribeRixPromoItemUnlocked(int i)
    {
        // The slot numbers are 1 GrippyGloves, 2 FreeGame, 3 DistanceBoost, 4 JumpyShoes and 5
        // BreakableBoost, which is not the enum order. This mapping must match
        // UnlockBribeRixPromotion. Any other number returns false.
        switch (i)
        {
            case (1):       return IsBribeRixPromoUnlockedGrippyGloves();
            case (2):       return IsBribeRixPromoUnlockedFreeGame();
            case (3):       return IsBribeRixPromoUnlockedDistanceBoost();
            case (4):       return IsBribeRixPromoUnlockedJumpyShoes();
            case (5):       return IsBribeRixPromoUnlockedBreakableBoost();
            default:        return false;
        }
    }

    public void UnlockBribeRixPromotion(int i)
    {
        // Uses the same slot numbering as IsSpecificBribeRixPromoItemUnlocked. Numbers outside 1
        // to 5 do nothing.
        switch (i)
        {
            case (1):       UnlockBribeRixPromoGrippyGloves(); break;
            case (2):       UnlockBribeRixPromoFreeGame(); break;
            case (3):       UnlockBribeRixPromoDistanceBoost(); break;
            case (4):       UnlockBribeRixPromoJumpyShoes(); break;
            case (5):       UnlockBribeRixPromoBreakableBoost(); break;
            default:        break;
        }
    }

    // record a collision with an obstacle
    public void RecordCollision(string _tileName)
    {
        // GA on tile
        GameObject gaGobj = GameObject.Find("GA_SystemTracker");
        // Only reports the tile name to analytics, when the tracker object exists. Nothing is
        // saved.
        if(gaGobj)
        {
            GA_GameObjectManager gaGobjManager = gaGobj.GetComponent<GA_GameObjectManager>();
            gaGobjManager.AnalyticEventOnDeath(_tileName);
        }
    }

    public void SavePowerup(ePowerupType powerup, int count)
    {
        // Writes the same key that holds the upgrade level, replacing it.
        SaveData.SetInt(powerup.ToString(), count);
    }


    public int GetTeam()
    {
        return SaveData.GetInt(eSaveDataKey.CurrentTeam.ToString());
    }

    public void SetTeam(int index)
    {
        // Changing team also resets the timer on Game.mCurrentTeamRankFinder.
        SaveData.SetInt(eSaveDataKey.CurrentTeam.ToString(), index);
        Game.mCurrentTeamRankFinder.ResetTimer();

    }

    public int GetCurrentTeamRank()
    {
        int result = SaveData.GetInt(eSaveDataKey.CurrentTeamRank.ToString());
        // A stored 0 means no rank and reads back as 32.
        if (result == 0)
        {
            result = 32;
        }
        return result;
    }

    public void SetCurrentTeamRank(int rank)
    {
        // Ranks outside 0 to 32 are stored as 0. For example, 40 is stored as 0 and then read back
        // as 32.
        if (rank < 0 || rank > 32)
        {
            rank = 0;
        }
        SaveData.SetInt(eSaveDataKey.CurrentTeamRank.ToString(), rank);
    }

    public void ResetCurrentTeamRank()
    {
        // Stores 0, so GetCurrentTeamRank returns 32 afterwards.
        SetCurrentTeamRank(0);
    }


    public void UnlockJersey(int index)
    {
        // The key is "Jersey" plus the index, such as "Jersey3".
        SaveData.SetInt(eSaveDataKey.Jersey.ToString() + index.ToString(), 1);
    }

    private DateTime GetLastTime(eSaveDataKey key)
    {
        // Returns DateTime.MinValue both when the key is missing and when the text will not parse
        // in the current culture. Callers can compare against MinValue to detect that no time was
        // saved.
        if (SaveData.HasKey(key.ToString()))
        {
            try
            {
                string dataString = SaveData.GetString(key.ToString());
                return DateTime.Parse(dataString);
            }
            catch (FormatException) // couldn't parse the saved string
            {
                return DateTime.MinValue;
            }
        }

        return DateTime.MinValue;
    }

    public System.DateTime GetLastTeamContributionTime()
    {
        return GetLastTime(eSaveDataKey.LastTeamContributionTime);
    }

    public void SetLastTeamContributionTime(System.DateTime time)
    {
        SaveData.SetString(eSaveDataKey.LastTeamContributionTime.ToString(), time.ToString());
    }

    public string GetLastPersonalLeaderboardString()
    {
        return SaveData.GetString(eSaveDataKey.LastPersonalLeaderboardString.ToString());
    }

    public void SetLastPersonalLeaderboardString(string leaderboardString)
    {
        // Stored exactly as given; nothing here parses or checks the format.
        SaveData.SetString(eSaveDataKey.LastPersonalLeaderboardString.ToString(), leaderboardString);
    }
	
    public string GetLastDailyTeamLeaderboardString()
    {
        return SaveData.GetString(eSaveDataKey.LastDailyTeamLeaderboardString.ToString());
    }

    public void SetLastDailyTeamLeaderboardString(string leaderboardString)
    {
        SaveData.SetString(eSaveDataKey.LastDailyTeamLeaderboardString.ToString(), leaderboardString);
    }
	
    public string GetLastWeeklyTeamLeaderboardString()
    {
        return SaveData.GetString(eSaveDataKey.LastWeeklyTeamLeaderboardString.ToString());
    }

    public void SetLastWeeklyTeamLeaderboardString(string leaderboardString)
    {
        SaveData.SetString(eSaveDataKey.LastWeeklyTeamLeaderboardString.ToString(), leaderboardString);
    }
	
    public string GetLastSeasonalTeamLeaderboardString()
    {
        return SaveData.GetString(eSaveDataKey.LastSeasonalTeamLeaderboardString.ToString());
    }

    public void SetLastSeasonalTeamLeaderboardString(string leaderboardString)
    {
        SaveData.SetString(eSaveDataKey.LastSeasonalTeamLeaderboardString.ToString(), leaderboardString);
    }

    public string GetLastTweakTableString()
    {
        // The tweak table lives in the encrypted file runTweaks.txt rather than under the
        // LastTweakTableString key. Loading and saving pass the same third argument.
        return SaveData.LoadEncryptedFile("runTweaks.txt", "tamperCodeTweaks");
    }

    public void SetLastTweakTableString(string tweakTableString)
    {
        SaveData.SaveEncryptedFile("runTweaks.txt", tweakTableString, "tamperCodeTweaks");
    }

    public void SetSolleviaPlayerId(int id)
    {
        SaveData.SetInt(eSaveDataKey.SolleviaPlayerId.ToString(), id);
    }

    public int GetSolleviaPlayerId()
    {
        return SaveData.GetInt(eSaveDataKey.SolleviaPlayerId.ToString());
    }

	public string GetPlayerName()
	{
		if (SaveData.HasKey(eSaveDataKey.PlayerName.ToString()))
        {
			return SaveData.GetString(eSaveDataKey.PlayerName.ToString());
		}

		return string.Empty;
	}
	
    public void SetPlayerName(string _displayName)
    {
        SaveData.SetString(eSaveDataKey.PlayerName.ToString(), _displayName);
    }

    public void SetPlayerNumber(int number)
    {
        SaveData.SetInt(eSaveDataKey.PlayerNumber.ToString(), number);
    }

    public int GetPlayerNumber()
    {
        return SaveData.GetInt(eSaveDataKey.PlayerNumber.ToString());
    }

    public bool JerseyIsOwned (int index)
    {
        // Only a stored 0 counts as not owned; any other value means owned.
        if (SaveData.GetInt(eSaveDataKey.Jersey.ToString() + index.ToString())==0)
            return false;

        return true;
    }

    public static void SetSkinColor(int skinColorIndex)
    {
        // Skin color uses literal keys outside the enum and is static, so it needs no instance.
        SaveData.SetInt("SkinColorIndex", skinColorIndex);
    }

    public static int GetOldFormatSkinColor()
    {
        int skinColorIndex = 0;
        // Maps a saved red channel value to an index band. A value inside the upper band gives 1,
        // the middle band 2 and below the lowest threshold 3; higher values give 0. A value
        // exactly on a threshold matches no band and also gives 0.
        if (SaveData.HasKey("SkinColorR"))
        {
            float color = SaveData.GetFloat("SkinColorR");
            if (color < 0.78431374f && color > 0.39215687f)
            {
                skinColorIndex = 1;
            }
            if (color < 0.39215687f && color > 0.19607843f)
            {
                skinColorIndex = 2;
            }
            if (color < 0.19607843f)
            {
                skinColorIndex = 3;
            }
        }
        return skinColorIndex;
    }

    public static int GetSkinColor()
    {
        int skinColorIndex = 0;
        // Prefers the index key. It falls back to the old format only when all three R, G and B
        // keys exist, though only R is read. The converted index is not saved back.
        if (SaveData.HasKey("SkinColorIndex"))
        {
            skinColorIndex = SaveData.GetInt("SkinColorIndex");
        }
        else if (SaveData.HasKey("SkinColorR") && SaveData.HasKey("SkinColorG") && SaveData.HasKey("SkinColorB"))
        {
            skinColorIndex = PlayerProfile.GetOldFormatSkinColor();
        }

        return skinColorIndex;
    }

    public bool IsTutorialCompleted()
    {
        // Any nonzero value counts as completed.
        if( SaveData.GetInt(eSaveDataKey.TutorialCompleted.ToString()) == 0)
            return false;

        return true;
    }


	public void SetCurrentEndOfDayTimestamp(DateTime time)
	{
		// Stored the same way as the contribution time and read through GetLastTime, so a missing
		// or unreadable value comes back as DateTime.MinValue.
		SaveData.SetString(eSaveDataKey.CurrentEndOfDayTimestamp.ToString(), time.ToString());
	}

	public DateTime GetCurrentEndOfDayTimestamp()
	{
		return GetLastTime(eSaveDataKey.CurrentEndOfDayTimestamp);
	}

	public void SetClientServerGmtTimeOffset(int timeoffset)
	{
		// Init resets this to 0 each time it runs.
		SaveData.SetInt(eSaveDataKey.ClientServerGmtTimeOffset.ToString(), timeoffset);
	}

	public int GetClientServerGmtTimeOffset()
	{
		return SaveData.GetInt(eSaveDataKey.ClientServerGmtTimeOffset.ToString());
	}
}
