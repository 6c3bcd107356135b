using System.Linq;
using Upgrades;

public enum MagicType { Default, ManaRegen, Fire, Air, Storm }

/// <summary>
/// The hero's magic as the skills page's slots see it: one upgrade a magic item of the upgrade tree,
/// in table order. The current upgrade is the last one learned, and Level is its item's level.
/// </summary>
public class MagicBranch
{
    public class Upgrade
    {
        public bool IsLearned;
        public bool Available;
    }

    public Upgrade[] upgrades;
    public Upgrade curUpgrade;
    public bool IsLearned;
    public int Level;

    public MagicBranch()
    {
        UpgradeItem[] items = System.Enum.GetValues(typeof(UpgradeKey)).Cast<UpgradeKey>().Select(UpgradesStorage.Instance.GetItem)
            .Where(item => item.type == UpgradesKeys.Magic).ToArray();
        upgrades = items.Select(item => new Upgrade { IsLearned = item.IsUnlocked, Available = item.CheckCanBeUnlock() }).ToArray();
        for (int i = 0; i < items.Length; i++)
        {
            if (upgrades[i].IsLearned)
            {
                curUpgrade = upgrades[i];
                Level = items[i].CurrentLevel;
            }
        }
        IsLearned = curUpgrade != null;
    }
}
