/*
 * Checks how magic and perk slot buttons pick sprites, lock markers and level text from the state
 * of the upgrade items. Slot builds a bare slot through reflection, since these tests have no
 * prepared scene object. Each assertion is made after Init is called again, because the slot reads
 * its state at Init.
 */
using Upgrades;
using UnityEngine;
using Xunit;

public class SlotButtonTests
{
    static UpgradeItem Item(UpgradeKey key) { return UpgradesStorage.Instance.GetItem(key); }

    /// <summary>A slot button with its widgets, as on the skills page.</summary>
    static T Slot<T>() where T : MonoBehaviour
    {
        // The slot's widgets are children of one object, which also carries the image button and
        // its target sprite.
        GameObject go = new GameObject("Slot");
        UIImageButton button = go.AddComponent<UIImageButton>();
        button.target = go.AddComponent<UISprite>();
        T slot = go.AddComponent<T>();
        foreach (string part in new[] { "UsedSprite", "LevelSprite", "LockSprite", "Level" })
        {
            GameObject child = new GameObject(part);
            child.transform.parent = go.transform;
            // Level is the only part that is a label. The other parts are stored as plain
            // GameObjects.
            object value = part == "Level" ? (object)child.AddComponent<UILabel>() : child;
            // GetField returns null for a missing field, and SetValue then throws. T has to
            // declare every one of these as a public field.
            typeof(T).GetField(part).SetValue(slot, value);
        }
        typeof(T).GetField("Button").SetValue(slot, button);
        // The three state sprite names are plain strings, so assertions can compare them as they
        // stand.
        typeof(T).GetField("Used").SetValue(slot, "Used");
        typeof(T).GetField("NotUsed").SetValue(slot, "NotUsed");
        typeof(T).GetField("Blocked").SetValue(slot, "Blocked");
        return slot;
    }

    [Fact]
    public void MagicSlotShowsLearnedAvailableOrLockedUpgrades()
    {
        Game.Start();
        MagicSkillButton slot = Slot<MagicSkillButton>();
        slot.Init();
        // A slot with its default type shows the blocked sprite.
        Assert.Equal("Blocked", slot.Button.target.spriteName);

        slot.Type = MagicType.Fire;
        slot.Init();
        Assert.Equal("NotUsed", slot.Button.target.spriteName);
        Assert.False(slot.LockSprite.activeSelf);
        // A slot at magic level 1, above a not-yet-learned spell, shows the lock and no level
        // text.
        slot.MagicLevel = 1;
        slot.Init();
        Assert.True(slot.LockSprite.activeSelf);
        Assert.Equal("", slot.Level.text);

        Item(UpgradeKey.Fireball).IsUnlocked = true;
        Item(UpgradeKey.Fireball).CurrentLevel = 2;
        slot.MagicLevel = 0;
        slot.Init();
        // Once Fireball is learned at level 2, the level-0 slot uses the used sprite and shows
        // level 2.
        Assert.Equal("Used", slot.Button.normalSprite);
        Assert.True(slot.UsedSprite.activeSelf);
        Assert.False(slot.LockSprite.activeSelf);
        Assert.Equal("2", slot.Level.text);

        Item(UpgradeKey.Meteorite).IsUnlocked = true;
        Item(UpgradeKey.Meteorite).CurrentLevel = 1;
        slot.Init();
        // After Meteorite is learned too, the Fire slot hides its used marker.
        Assert.False(slot.UsedSprite.activeSelf);
        // The ManaRegen slot shows "1", the only level set to 1 at this point.
        slot.Type = MagicType.ManaRegen;
        slot.Init();
        Assert.Equal("1", slot.Level.text);
    }

    [Fact]
    public void PerkSlotShowsThePerksStateAndStatSlotsTheirLevel()
    {
        Game.Start();
        PerkSkillButton slot = Slot<PerkSkillButton>();
        slot.Type = PerkType.Tower;
        // The Tower perk starts locked with no level text.
        slot.Init();
        Assert.True(slot.LockSprite.activeSelf);
        Assert.Equal("", slot.Level.text);

        slot.Type = PerkType.Wall;
        slot.Init();
        Assert.Equal("NotUsed", slot.Button.target.spriteName);
        Assert.False(slot.LockSprite.activeSelf);
        Assert.False(slot.LevelSprite.activeSelf);

        Item(UpgradeKey.Wall).IsUnlocked = true;
        Item(UpgradeKey.Wall).CurrentLevel = 2;
        slot.Init();
        Assert.Equal("Used", slot.Button.target.spriteName);
        Assert.Equal("2", slot.Level.text);

        // An undefined perk type leaves the sprite as it was.
        slot.Type = (PerkType)99;
        slot.Button.target.spriteName = "Before";
        slot.Init();
        Assert.Equal("Before", slot.Button.target.spriteName);

        Item(UpgradeKey.AttackPower).CurrentLevel = 3;
        slot.Stat = HeroStats.StatType.AttackPower;
        // A slot with a stat and Force shows the AttackPower item's level, 3.
        slot.Force = new HeroStatData { Stat = HeroStats.StatType.AttackPower };
        slot.Init();
        Assert.Equal("Used", slot.Button.target.spriteName);
        Assert.Equal("3", slot.Level.text);
    }
}
