using UnityEngine;

/// <summary>
/// The hero of the game scene: its stats, the mana bar, and how many spells it has cast. It starts a
/// level with full mana.
/// </summary>
public class Hero : MonoBehaviour
{
    public static Hero Instance;

    public HeroStats Stats = new HeroStats();
    public ManaBar Mana;
    public int UseMagicCount;

    void Awake()
    {
        Instance = this;
        Stats.MP.Value = Stats.MP.maxValue;
        Mana.SetValue(Stats.MP.Value, Stats.MP.maxValue);
    }
}
