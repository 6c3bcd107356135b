using System;
using Upgrades;

/// <summary>
/// Perks are the fort items of the upgrade tree of the same name.
/// </summary>
public enum PerkType { Default, Wall, Tower }

public class PerkBase
{
    private readonly UpgradeItem item;

    public PerkBase(UpgradeItem item)
    {
        this.item = item;
    }

    public bool Available { get { return item.CheckCanBeUnlock(); } }
    public bool IsLearned { get { return item.IsUnlocked; } }
    public int CurLevel { get { return item.CurrentLevel; } }
}

public class PerksController
{
    public static readonly PerksController Instance = new PerksController();

    /// <summary>
    /// The perk's state in the upgrade tree; null when no item has the perk's name.
    /// </summary>
    public PerkBase this[PerkType type]
    {
        get
        {
            if (!Enum.IsDefined(typeof(UpgradeKey), type.ToString())) return null;
            return new PerkBase(UpgradesStorage.Instance.GetItem((UpgradeKey)Enum.Parse(typeof(UpgradeKey), type.ToString())));
        }
    }
}
