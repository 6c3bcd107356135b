using UnityEngine;

/// <summary>
/// Starts a level of the game scene: the level's statistics start from nothing, generation starts, and
/// Launch marks the level as started.
/// </summary>
public class Generator : MonoBehaviour
{
    public static Generator Instance;

    public bool GameStarted;
    public bool Generating;

    void Awake()
    {
        Instance = this;
    }

    public void RefreshEnemiesForLevel()
    {
        LevelStatistics.Kills = 0;
        LevelStatistics.Coins = 0;
        LevelStatistics.Diamonds = 0;
        LevelStatistics.Expiriens = 0;
        LevelStatistics.Life = 1;
    }

    public void StartGenerate()
    {
        Generating = true;
    }

    public void Launch()
    {
        GameStarted = true;
    }
}
