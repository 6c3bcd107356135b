/*
 * Sets a magic skill-tree button's sprites and overlays from a MagicBranch constructed anew on
 * each Init. Init chooses one look: blocked for the Default type, a mana-regen look, learned (with
 * a marker and level only for the branch's current upgrade), available, or locked. Click does
 * nothing.
 */
using UnityEngine;

public class MagicSkillButton : MonoBehaviour {
    public UIImageButton Button;

    public GameObject UsedSprite;
    public GameObject LevelSprite;
    public GameObject LockSprite;

    public UILabel Level;

    public string Used;
    public string NotUsed;
    public string Blocked;

    public MagicType Type;
    public int MagicLevel;

    public void Init()
    {
        if (Type == MagicType.Default)
        {
            // For the Default type, the Blocked sprite is used for every button state and resized
            // pixel-perfect. The method returns without touching the overlays.
            Button.normalSprite = Blocked;
            Button.pressedSprite = Blocked;
            Button.hoverSprite = Blocked;
            Button.target.spriteName = Blocked;
            Button.target.MakePixelPerfect();
            Button.target.MarkAsChanged();
            return;
        }

        MagicBranch skill = new MagicBranch();
        // ManaRegen reads the branch's own IsLearned and Level instead of upgrades[MagicLevel].
        // UsedSprite is hidden either way, and only a learned branch switches the sprites to Used.
        if (Type == MagicType.ManaRegen)
        {
            if (skill.IsLearned)
            {
                Level.text = skill.Level.ToString();

                Button.normalSprite = Used;
                Button.pressedSprite = Used;
                Button.hoverSprite = Used;
                Button.target.MarkAsChanged();
                UsedSprite.SetActiveRecursively(false);
            }
            else
            {
                UsedSprite.SetActiveRecursively(false);
            }
        }
        else if (skill.upgrades[MagicLevel].IsLearned)
        {
            Button.normalSprite = Used;
            Button.pressedSprite = Used;
            Button.hoverSprite = Used;
            Button.target.spriteName = Used;
            Button.target.MarkAsChanged();

            // Only the upgrade the branch currently uses shows the used marker and the level.
            // Other learned upgrades keep the Used sprite without them.
            if (skill.curUpgrade == skill.upgrades[MagicLevel])
            {
                UsedSprite.SetActiveRecursively(true);
                LevelSprite.SetActiveRecursively(true);

                Level.text = skill.Level.ToString();
            }
            else
            {
                UsedSprite.SetActiveRecursively(false);
                LevelSprite.SetActiveRecursively(false);
            }

            LockSprite.SetActiveRecursively(false);
        }
        else
        {
            // Both unlearned cases show NotUsed. An available upgrade hides the lock and level. An
            // unavailable one shows the lock and level sprite with the level text emptied.
            if (skill.upgrades[MagicLevel].Available)
            {
                Button.normalSprite = NotUsed;
                Button.pressedSprite = NotUsed;
                Button.hoverSprite = NotUsed;
                Button.target.spriteName = NotUsed;
                Button.target.MarkAsChanged();

                LockSprite.SetActiveRecursively(false);
                LevelSprite.SetActiveRecursively(false);
            }
            else
            {
                Button.normalSprite = NotUsed;
                Button.pressedSprite = NotUsed;
                Button.hoverSprite = NotUsed;
                Button.target.spriteName = NotUsed;
                Button.target.MarkAsChanged();

                LockSprite.SetActiveRecursively(true);
                LevelSprite.SetActiveRecursively(true);
                Level.text = string.Empty;
            }

            UsedSprite.SetActiveRecursively(false);
        }
    }

    public void Click()
    {
    }
}
