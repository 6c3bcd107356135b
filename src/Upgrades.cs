/*
 * Reads the upgrade table from Resources/Upgrades.txt the first time UpgradesStorage is used,
 * making one UpgradeItem for each key and spell parameters for the lines that carry them. An
 * item's fields hold only table data. Its unlocked state, level and selection live in PlayerPrefs
 * and are read on every access, so every caller sees the same progress. Branches are not stored:
 * an item's branch is found by following first roots back to an item with none, then gathering
 * every key that leads to that same item. Unlock checks and branch walks call back into
 * UpgradesStorage.Instance, and a branch walk needs a table line for every UpgradeKey.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Upgrades
{
    /// <summary>
    /// Every item of the upgrade tree, in the order of Resources/Upgrades.txt.
    /// </summary>
    public enum UpgradeKey
    {
        /// <summary>
        /// Names must match the first column of the table and the stat and perk names parsed from
        /// them elsewhere. Enum.GetValues returns them in this declared order, which sets the order
        /// of every branch walk and of the skills page's magic slots.
        /// </summary>
        SteelIcon, FireIcon,
        Wall, Tower, FireRate, AttackPower,
        Fireball, Meteorite, Inferno, Wave, Tsunami, Billow, ThunderStorm, FireStorm, AcidStorm
    }

    /// <summary>
    /// The pages of the skills screen; hero items are paid with diamonds, the others with coins.
    /// </summary>
    public enum UpgradesKeys { Hero, Fort, Magic }

    /// <summary>
    /// A prerequisite: another item and the level it must have reached.
    /// </summary>
    public class RootElement
    {
        public UpgradeKey rootElementKey;
        public int rootElementLevel;
    }

    public class MagicSkillParameters
    {
        public float[] manaCost;
        public float cooldownTime;
        public string magicObjectName;
        public string magicMarkName;
        public float radius;
    }

    /// <summary>
    /// One item of the tree. Its first root element is the one before it in its branch; the state
    /// (unlocked, level, selection) is saved in PlayerPrefs under the item's key.
    /// </summary>
    public class UpgradeItem
    {
        public UpgradeKey key;
        public UpgradesKeys type;
        public string name;
        public string description;
        public float[] upgradesValues;
        public float[] upgradesCost;
        public int playerLevelForOpen;
        /// <summary>
        /// Never null: a "-" in the table gives an empty array.
        /// </summary>
        public RootElement[] rootElementKeys;

        public bool IsUnlocked
        {
            // Saved under the key's name plus a suffix, e.g. FireballUnlocked. An unsaved value
            // reads as 0, so each item starts locked, at level 0 and unselected.
            get { return PlayerPrefs.GetInt(key + "Unlocked") == 1; }
            set { PlayerPrefs.SetInt(key + "Unlocked", value ? 1 : 0); }
        }

        public int CurrentLevel
        {
            get { return PlayerPrefs.GetInt(key + "Level"); }
            set { PlayerPrefs.SetInt(key + "Level", value); }
        }

        /// <summary>
        /// Selecting an item unselects the others of its branch.
        /// </summary>
        public int SelectionState
        {
            get { return PlayerPrefs.GetInt(key + "Selection"); }
            set
            {
                if (value == SkillSelectState.SELECTED)
                {
                    // Clears every item of the branch, this one included, before the write below,
                    // so afterwards only this item is selected. Setting 0 clears just this item
                    // and goes no further.
                    foreach (UpgradeItem item in Branch()) item.SelectionState = 0;
                }
                PlayerPrefs.SetInt(key + "Selection", value);
            }
        }

        public bool CheckCanBeUnlock()
        {
            // Example: playerLevelForOpen 3 with root Fireball:2 needs hero level 3 or more and
            // Fireball at level 2 or more. An item with no roots depends on the hero level alone.
            return GlobalVariables.HeroLevel >= playerLevelForOpen
                && rootElementKeys.All(root => UpgradesStorage.Instance.GetItem(root.rootElementKey).CurrentLevel >= root.rootElementLevel);
        }

        public bool IsLockedBranch
        {
            get
            {
                UpgradeItem first = FirstInBranch();
                // The branch's first item is never reported as locked itself; each later item is,
                // until the first one is unlocked.
                return !first.IsUnlocked && first != this;
            }
        }

        /// <summary>
        /// The selected element of key's branch, else its last unlocked element.
        /// </summary>
        public UpgradeItem GetSelectedElementInBranch(UpgradeKey key)
        {
            List<UpgradeItem> branch = UpgradesStorage.Instance.GetItem(key).Branch().ToList();
            // Works on the branch of the argument key, whatever item it is called on, and gives
            // null when that branch has nothing selected or unlocked.
            return branch.FirstOrDefault(item => item.SelectionState == SkillSelectState.SELECTED) ?? branch.LastOrDefault(item => item.IsUnlocked);
        }

        private UpgradeItem FirstInBranch()
        {
            UpgradeItem item = this;
            // Follows only the first root at each step until it reaches an item with no roots. The
            // table's first-root chains have to end that way, or this loop does not.
            while (item.rootElementKeys.Length > 0)
            {
                item = UpgradesStorage.Instance.GetItem(item.rootElementKeys[0].rootElementKey);
            }
            return item;
        }

        private IEnumerable<UpgradeItem> Branch()
        {
            UpgradeItem first = FirstInBranch();
            // Comparing first items by reference works because the storage holds one object for
            // each key. GetItem throws for a key with no line, so every UpgradeKey needs one here.
            return ((UpgradeKey[])Enum.GetValues(typeof(UpgradeKey))).Select(UpgradesStorage.Instance.GetItem).Where(item => item.FirstInBranch() == first);
        }
    }

    /// <summary>
    /// The upgrade table of Resources/Upgrades.txt, with the spell parameters of the magic items.
    /// </summary>
    public class UpgradesStorage
    {
        /// <summary>
        /// The table is read when this field is initialised, so a line that fails to parse surfaces
        /// as a TypeInitializationException on first use.
        /// </summary>
        public static readonly UpgradesStorage Instance = new UpgradesStorage();

        private readonly Dictionary<UpgradeKey, UpgradeItem> items = new Dictionary<UpgradeKey, UpgradeItem>();
        private readonly Dictionary<UpgradeKey, MagicSkillParameters> magicParameters = new Dictionary<UpgradeKey, MagicSkillParameters>();

        private UpgradesStorage()
        {
            foreach (string line in ((TextAsset)Resources.Load("Upgrades")).text.Split('\n'))
            {
                // Trim drops a trailing carriage return. The fields are: key, page, hero level to
                // open, roots, values, costs, and for spells mana costs, cooldown, object name,
                // mark name and radius.
                string[] p = line.Trim().Split(' ');
                // Blank or short lines and lines starting with # are skipped.
                if (p.Length < 6 || p[0].StartsWith("#")) continue;
                UpgradeKey key = (UpgradeKey)Enum.Parse(typeof(UpgradeKey), p[0]);
                // A key that appears twice keeps its last line.
                items[key] = new UpgradeItem
                {
                    key = key,
                    type = (UpgradesKeys)Enum.Parse(typeof(UpgradesKeys), p[1]),
                    name = key + "Name",
                    description = key + "Desc",
                    playerLevelForOpen = int.Parse(p[2]),
                    rootElementKeys = p[3] == "-" ? new RootElement[0] : p[3].Split(',').Select(root => new RootElement
                    {
                        rootElementKey = (UpgradeKey)Enum.Parse(typeof(UpgradeKey), root.Split(':')[0]),
                        rootElementLevel = int.Parse(root.Split(':')[1])
                    }).ToArray(),
                    upgradesValues = Numbers(p[4]),
                    upgradesCost = Numbers(p[5])
                };
                // Any seventh field makes the item a spell, and all five spell fields must then be
                // present. Cooldown and radius keep only their first number.
                if (p.Length > 6)
                {
                    magicParameters[key] = new MagicSkillParameters
                    {
                        manaCost = Numbers(p[6]),
                        cooldownTime = Numbers(p[7])[0],
                        magicObjectName = p[8],
                        magicMarkName = p[9],
                        radius = Numbers(p[10])[0]
                    };
                }
            }
        }

        private static float[] Numbers(string list)
        {
            // Comma-separated and culture-invariant: "0.5,1.5" gives 0.5 and 1.5 on any locale.
            return list.Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
        }

        public UpgradeItem GetItem(UpgradeKey key)
        {
            // Throws KeyNotFoundException for a key with no table line.
            return items[key];
        }

        public MagicSkillParameters GetMagicParameters(UpgradeKey key)
        {
            // Holds only items whose line had the spell fields; any other key throws.
            return magicParameters[key];
        }
    }
}
