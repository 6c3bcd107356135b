/*
 * Drives a started level through the hero's spell buttons and checks arming, casting, mana,
 * cooldown and side effects. StartLevel unlocks the given upgrades at level 1 before entering the
 * game. It then waits one second, because the generator only reports the game as started a second
 * after the fade. The upgrade items and magic parameters come from the UpgradesStorage singleton,
 * so a test that changes them changes them for later code too.
 */
using Upgrades;
using UnityEngine;
using Xunit;

public class MagicTests
{
    static UpgradeItem Item(UpgradeKey key) { return UpgradesStorage.Instance.GetItem(key); }

    static void StartLevel(params UpgradeKey[] unlocked)
    {
        Game.Start();
        foreach (UpgradeKey key in unlocked)
        {
            // Both IsUnlocked and a CurrentLevel of 1 are set, so the spell counts as learned and
            // not just unlocked.
            Item(key).IsUnlocked = true;
            Item(key).CurrentLevel = 1;
        }
        Game.FadeTo(EGameState.GAME);
        Host.Wait(1);
    }

    [Fact]
    public void MagicButtonArmsTheSpellAndATapOnTheGroundCastsIt()
    {
        StartLevel(UpgradeKey.Fireball);
        Assert.Equal("fireball", Game.Sprite("Icon"));
        Assert.True(Game.Shown("Lock"));
        // A click only arms the spell. Arming is what counts the use, completes Tutorial_6, adds a
        // point to the fire mage achievement and logs the analytics event.
        Host.Click("FireMagic");
        Assert.True(MagicSkillController.Instance.isMagicActivated);
        Assert.Equal(1, Hero.Instance.UseMagicCount);
        Assert.True(TutorialManager.Instance.CheckTutorialState("Tutorial_6"));
        Assert.Equal(1, IWAchivementManager.Instance.GetAchiveByID("achive_firemage").CurrentPoints);
        Assert.Contains("logEvent UseMagic_Fireball", Services.Calls);

        // The tap on the ground casts the spell. It disarms the button, places the effect and
        // leaves no target mark behind.
        Host.Tap(530, 420);
        Assert.False(MagicSkillController.Instance.isMagicActivated);
        GameObject effect = Host.Find("Magic/Fireball");
        Assert.Equal(new Vector3(1, -0.9f, 2), effect.transform.position);
        Assert.Null(Host.Find("Magic/Mark"));
        // Casting the fireball costs 10 mana, 100 → 90, and the mana label follows.
        Assert.Equal(90, Hero.Instance.Stats.MP.Value);
        Assert.Equal("90/100", Game.Text("Mana"));

        MagicButton button = Host.Find("FireMagic").GetComponent<MagicButton>();
        // Right after a cast the cooldown fill is near 0. After 1.5 s it is about half, and after
        // 3.1 s in all it is full, so the spell arms again.
        Assert.InRange(button.cooldownSprite.fillAmount, 0, 0.1f);
        Host.Wait(1.5f);
        Assert.InRange(button.cooldownSprite.fillAmount, 0.45f, 0.55f);
        Host.Click("FireMagic");
        // A click while the cooldown runs does not arm the spell.
        Assert.False(MagicSkillController.Instance.isMagicActivated);
        Host.Wait(1.6f);
        Assert.Equal(1, button.cooldownSprite.fillAmount);
        Host.Click("FireMagic");
        Assert.True(MagicSkillController.Instance.isMagicActivated);
    }

    [Fact]
    public void ASpellWithoutCooldownIsReadyAgainAtOnce()
    {
        StartLevel(UpgradeKey.Fireball);
        // The parameters object is shared, so its cooldown is zeroed here and restored in finally,
        // even when an assertion fails.
        MagicSkillParameters fireball = UpgradesStorage.Instance.GetMagicParameters(UpgradeKey.Fireball);
        float cooldown = fireball.cooldownTime;
        fireball.cooldownTime = 0;
        try
        {
            Host.Click("FireMagic");
            Host.Tap(480, 320);
            Host.Click("FireMagic");
            Assert.True(MagicSkillController.Instance.isMagicActivated);
        }
        finally { fireball.cooldownTime = cooldown; }
    }

    [Fact]
    public void NoSpellIsArmedBeforeTheLevelStarts()
    {
        Game.Start();
        Item(UpgradeKey.Fireball).IsUnlocked = true;
        Game.FadeTo(EGameState.GAME);
        Host.Click("FireMagic");
        Assert.False(MagicSkillController.Instance.isMagicActivated);
        Assert.Equal(0, Hero.Instance.UseMagicCount);
    }

    [Fact]
    public void ManaCostFollowsTheLevelOfTheBranchsSelectedSpell()
    {
        StartLevel(UpgradeKey.Wave, UpgradeKey.Tsunami);
        // Tsunami at level 2 is checked after the window refresh, so the button swaps its icon to
        // the branch's selected spell.
        Item(UpgradeKey.Tsunami).CurrentLevel = 2;
        WindowsController.Instance.UIRoot.BroadcastMessage("UpdateWindow", SendMessageOptions.DontRequireReceiver);
        Assert.Equal("tsunami", Host.Find("AirMagic").GetComponent<MagicButton>().skillIcon.spriteName);
        Host.Click("AirMagic");
        Host.Tap(480, 320);
        // Tsunami at level 2 costs 24 mana, 100 → 76.
        Assert.Equal(76, Hero.Instance.Stats.MP.Value);

        Hero.Instance.Stats.MP.Value = 20;
        MagicButton wave = Host.Find("AirMagic").GetComponent<MagicButton>();
        // The button is refreshed by hand after mana is set to 20, so the low-mana marker shows.
        wave.UpdateWindow();
        Assert.True(wave.lowManaObject.activeSelf);
        // Waiting 7 s rules out the cooldown, so the failed arm comes from the lack of mana alone.
        Host.Wait(7);
        Host.Click("AirMagic");
        Assert.False(MagicSkillController.Instance.isMagicActivated);

        // With Wave selected instead, the branch's spell costs 12, which 20 mana covers: 20 → 8.
        Item(UpgradeKey.Wave).SelectionState = SkillSelectState.SELECTED;
        wave.UpdateWindow();
        Host.Click("AirMagic");
        Host.Tap(480, 320);
        Assert.Equal(8, Hero.Instance.Stats.MP.Value);
        Assert.Equal(-1, Host.Find("Magic/Wave").transform.position.z);
    }
}
