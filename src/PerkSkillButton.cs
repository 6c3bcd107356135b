/*
 * Sets the look of a perk or stat button. When Stat is Default, the button looks up the perk for
 * Type in PerksController and shows one of three states: learned with its level, available but not
 * learned, or unavailable with a lock. A Default Type or a null perk leaves the button unchanged.
 * When Stat is set, the button shows the Used sprite, and for FireRate or AttackPower it also
 * shows the matching stat's level. Click does nothing.
 */
using UnityEngine;

public class PerkSkillButton : MonoBehaviour
{
    public UIImageButton Button;

    public GameObject UsedSprite;
    public GameObject LevelSprite;
    public GameObject LockSprite;

    public UILabel Level;

    /// <summary>
    /// These are the default sprite names, which the Inspector can override.
    /// </summary>
    public string Used = "SkillTestUsed";
    public string NotUsed = "SkillTestNotUsed";
    public string Blocked = "SkillTestBlocked";

    public PerkType Type;

    public HeroStats.StatType Stat;
    public HeroStatData FireRate;
    public HeroStatData Force;

    public int PerkLevel;

    public void Init()
    {
        if (Stat == HeroStats.StatType.Default)
        {
            if (Type != PerkType.Default)
            {
                PerkBase perk = PerksController.Instance[Type];

                if (perk != null)
                {
                    if (perk.Available)
                    {
                        if (perk.IsLearned)
                        {
                            Button.normalSprite = Used;
                            Button.pressedSprite = Used;
                            Button.hoverSprite = Used;
                            Button.target.spriteName = Used;
                            Button.target.MarkAsChanged();

                            LockSprite.SetActiveRecursively(false);

                            UsedSprite.SetActiveRecursively(true);
                            LevelSprite.SetActiveRecursively(true);

                            Level.text = perk.CurLevel.ToString();
                        }
                        else
                        {
                            Button.normalSprite = NotUsed;
                            Button.pressedSprite = NotUsed;
                            Button.hoverSprite = NotUsed;
                            Button.target.spriteName = NotUsed;
                            Button.target.MarkAsChanged();

                            // UsedSprite is turned on in all three perk states. Only the lock and
                            // the level overlays differ between them.
                            UsedSprite.SetActiveRecursively(true);
                            LevelSprite.SetActiveRecursively(false);

                            LockSprite.SetActiveRecursively(false);
                        }
                    }
                    else
                    {
                        Button.normalSprite = NotUsed;
                        Button.pressedSprite = NotUsed;
                        Button.hoverSprite = NotUsed;
                        Button.target.spriteName = NotUsed;
                        Button.target.MarkAsChanged();

                        LockSprite.SetActiveRecursively(true);

                        UsedSprite.SetActiveRecursively(true);
                        LevelSprite.SetActiveRecursively(true);
                        Level.text = string.Empty;
                    }
                }
            }
        }

        else
        {
            // Stat buttons always get the Used sprite. Stat types other than FireRate and
            // AttackPower leave the Level text as it was.
            Button.normalSprite = Used;
            Button.pressedSprite = Used;
            Button.hoverSprite = Used;
            Button.target.spriteName = Used;
            Button.target.MarkAsChanged();

            if (Stat == HeroStats.StatType.FireRate)
            {
                // Init runs before Level is read, so the label shows the value after
                // initialization.
                FireRate.Init();
                Level.text = FireRate.Level.ToString();
            }

            if (Stat == HeroStats.StatType.AttackPower)
            {
                Force.Init();
                Level.text = Force.Level.ToString();
            }
        }
    }

    public void Click()
    {
    }
}
