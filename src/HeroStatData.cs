using System;
using Upgrades;

/// <summary>
/// A hero stat slot; Init reads the level of the upgrade item of the stat's name.
/// </summary>
[Serializable]
public class HeroStatData
{
    public HeroStats.StatType Stat;
    public int Level;

    public void Init()
    {
        Level = UpgradesStorage.Instance.GetItem((UpgradeKey)Enum.Parse(typeof(UpgradeKey), Stat.ToString())).CurrentLevel;
    }
}
