/// <summary>
/// What the level just played brought in. ActiveLevel is the mission level itself, kept in
/// GlobalVariables.ActiveMissionLevel.
/// </summary>
public static class LevelStatistics
{
    public static int Kills;
    public static int Coins;
    public static int Diamonds;
    public static int Expiriens;
    /// <summary>
    /// Life left at the end, from 0 to 1.
    /// </summary>
    public static float Life = 1;

    public static int ActiveLevel
    {
        get { return GlobalVariables.ActiveMissionLevel; }
        set { GlobalVariables.ActiveMissionLevel = value; }
    }
}
