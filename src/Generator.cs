using UnityEngine;

/// <summary>
/// Starts a level of the game scene: the enemies of the mission level are counted, generation starts,
/// and Launch marks the level as started.
/// </summary>
public class Generator : MonoBehaviour
{
    public static Generator Instance;

    public bool GameStarted;
    public bool Generating;
    public int EnemiesForLevel;

    void Awake()
    {
        Instance = this;
    }

    public void RefreshEnemiesForLevel()
    {
        EnemiesForLevel = 10 + 2 * GlobalVariables.ActiveMissionLevel;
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
