/// <summary>
/// Holds shop constants and cost lookups for powerup upgrades and consumables.
/// </summary>
public class MarketCost
{
    public const int sMaxPowerupLevels = 6;
    public const int sRestartCost = 100;

    public const float sYardsToCurrencyRatio = 0.005f;
    
    public const int sTeamContributionCost = 1000;
    public const int sTeamContributionPoints = 1000;

    /// <summary>
    /// Cost to upgrade from each level, indexed 0 to 5. The -1 marks the top level, where no
    /// upgrade is priced.
    /// </summary>
    public static int[] powerUpCostPerLevel = { 2000,12000,50000,100000,250000,-1};
    public static int[] CoinPackTiers = { 2000,12000,50000,100000,250000,-1}; // Coin packs
    
    /// <summary>
    /// Level 2 returns 50000 and level 5 returns -1. Levels outside the array return 0.
    /// </summary>
    public static int GetUpgradePowerUpCost(int powerupLevel)
    {
        if (powerupLevel >= 0 && powerupLevel < powerUpCostPerLevel.Length)
        {
            return powerUpCostPerLevel[powerupLevel];
        }
        return 0;
    }

    /// <summary>
    /// Only headStart has a price; every other type costs 0.
    /// </summary>
    public static int GetConsumablePowerUpCost(ePowerupType powerupType)
    {
        switch (powerupType)
        {
            case ePowerupType.headStart:
                return 2500;
            default:
                break;
        }
        return 0;
    }



}
