using UnityEngine;

/// <summary>
/// The player's saved progress. Each value is written to PlayerPrefs when it changes and read back by
/// Loading at start-up; a new player starts with 100 coins and 5 diamonds.
/// </summary>
public static class GlobalVariables
{
    static int coins, diamonds, heroLevel, activeMissionLevel;
    static float heroExpiriens;

    public static int Coins { get { return coins; } set { PlayerPrefs.SetInt("Coins", coins = value); } }
    public static int Diamonds { get { return diamonds; } set { PlayerPrefs.SetInt("Diamonds", diamonds = value); } }
    public static int HeroLevel { get { return heroLevel; } set { PlayerPrefs.SetInt("HeroLevel", heroLevel = value); } }
    public static float HeroExpiriens { get { return heroExpiriens; } set { PlayerPrefs.SetFloat("HeroExpiriens", heroExpiriens = value); } }
    public static int ActiveMissionLevel { get { return activeMissionLevel; } set { PlayerPrefs.SetInt("ActiveMissionLevel", activeMissionLevel = value); } }

    public static void Loading()
    {
        coins = PlayerPrefs.GetInt("Coins", 100);
        diamonds = PlayerPrefs.GetInt("Diamonds", 5);
        heroLevel = PlayerPrefs.GetInt("HeroLevel", 1);
        heroExpiriens = PlayerPrefs.GetFloat("HeroExpiriens", 0);
        activeMissionLevel = PlayerPrefs.GetInt("ActiveMissionLevel", 1);
    }

    /// <summary>
    /// Experience needed to pass a hero level: 100 for level 1, 200 for level 2, and so on.
    /// </summary>
    public static int GetNeedExpForLvl(int level)
    {
        return 100 * level;
    }
}
