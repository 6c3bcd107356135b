/*
 * Walks the skills screen: its page tabs and tutorial hints, the windows that open from a skill
 * element, and buying with coins or diamonds. It also covers selection within a branch, the unlock
 * rules for hero level, roots and branches, and the confirm window. Items come from the
 * UpgradesStorage singleton. Unlock sets an item's state directly, without paying, so a test can
 * build a tree state before it clicks. Screen changes started by a button happen after a fade, so
 * the tests wait 1.1 s before checking Game.Screen.
 */
using Upgrades;
using UnityEngine;
using Xunit;

public class SkillTreeTests
{
    static UpgradeItem Item(UpgradeKey key) { return UpgradesStorage.Instance.GetItem(key); }

    static void Unlock(UpgradeKey key, int level)
    {
        Item(key).IsUnlocked = true;
        // Unlocking does not change the level on its own, so the level is set here as well.
        Item(key).CurrentLevel = level;
    }

    [Fact]
    public void SkillsScreenSwitchesPagesAlongTheTutorial()
    {
        Game.Start();
        Game.FadeTo(EGameState.SKILLS);
        Assert.True(Game.Shown("MagicPage"));
        Assert.False(Game.Shown("HeroPage"));
        // A fresh start opens the magic page with a hint to open the hero page.
        Assert.Equal("Open the hero page.", Game.Text("Hint"));

        Host.Click("HeroTab");
        Assert.True(Game.Shown("HeroPage"));
        Assert.False(Game.Shown("MagicPage"));
        // Opening the hero page completes Tutorial_1 and moves the hint on.
        Assert.True(TutorialManager.Instance.CheckTutorialState("Tutorial_1"));
        Assert.Equal("Tap a skill to see it.", Game.Text("Hint"));
        Host.Click("FortTab");
        Assert.True(Game.Shown("FortPage"));
        Assert.False(Game.Shown("HeroPage"));

        Host.Click("Fortune");
        Host.Wait(1.1f);
        Assert.Equal("FortuneWheel", Game.Screen);
        // Coming back to the skills screen is done with a direct fade, not a button, so the Menu
        // button can be checked next.
        Game.FadeTo(EGameState.SKILLS);
        Host.Click("Menu");
        Host.Wait(1.1f);
        Assert.Equal("MainScreen", Game.Screen);
    }

    [Fact]
    public void PlayGoesToTheGameUpToLevel250()
    {
        Game.Start();
        Game.FadeTo(EGameState.SKILLS);
        // Level 251 is past the last level. Play stays on the skills screen and completes
        // Tutorial_4.
        GlobalVariables.ActiveMissionLevel = 251;
        Host.Click("Play");
        Host.Wait(1.1f);
        Assert.Equal("SkillsScreen", Game.Screen);
        Assert.True(TutorialManager.Instance.CheckTutorialState("Tutorial_4"));

        // At 250, Play leads into the game.
        GlobalVariables.ActiveMissionLevel = 250;
        Host.Click("Play");
        Host.Wait(1.1f);
        Assert.Equal("InGameGUI", Game.Screen);
    }

    [Fact]
    public void SkillElementOpensTheWindowOfItsItemState()
    {
        WindowsController windows = Game.Start();
        Game.FadeTo(EGameState.SKILLS);
        Assert.Equal("fireball", Game.Sprite("Icon"));
        Host.Click("Fireball");
        GameObject about = Host.Find("SkillAboutWindow");
        // An unlockable skill opens the about window on TopGUIPanel.
        Assert.Same(windows.TopGUIPanel.transform, about.transform.parent);
        Assert.Equal("Fireball", Game.Text("Name"));
        Host.Click("Close");

        // Meteorite sits in a branch whose root is still locked. It gets the branch-lock window
        // with the sepia icon.
        Host.Click("Meteorite");
        Assert.True(Game.Shown("SkillLockBranchWindow"));
        Assert.Equal("meteorite_sepia", Game.Sprite("Icon"));
        Assert.Equal("A stone from the sky for the thickest crowd.", Game.Text("Description"));
        Host.Click("Close");
        Assert.Null(Host.Find("SkillLockBranchWindow"));

        // Wave needs hero level 2. Its lock window shows that level and hides the root list.
        Host.Click("Wave");
        Assert.True(Game.Shown("SkillLockInfoWindow"));
        Assert.Equal("2", Game.Text("PlayerLevel"));
        Assert.False(Game.Shown("Root1"));
        Host.Click("Close");

        // With Fireball learned, Inferno's window asks for hero level 3 and lists two roots:
        // Meteorite at level 2 and Wave at level 1.
        Unlock(UpgradeKey.Fireball, 1);
        Host.Click("Inferno");
        Assert.Equal("3", Game.Text("PlayerLevel"));
        Assert.Equal("meteorite", Game.Sprite("Icon1"));
        Assert.Equal("2", Game.Text("Level1"));
        Assert.Equal("wave", Game.Sprite("Icon2"));
        Assert.Equal("1", Game.Text("Level2"));
    }

    [Fact]
    public void AboutWindowUnlocksAndUpgradesForCoinsAndSendsToTheShopWithout()
    {
        Game.Start();
        Game.FadeTo(EGameState.SKILLS);
        Host.Click("Fireball");
        Assert.True(Game.Shown("Unlock"));
        Assert.False(Game.Shown("Upgrade"));
        // Fireball unlocks for 50 coins, and learning it grants 20. This is read from the Next
        // label.
        Assert.Equal("50", Game.Text("Price"));
        Assert.Equal("Money", Game.Sprite("Currency"));
        Assert.Equal("20", Game.Text("Next"));

        Host.Click("Unlock");
        // 100 coins minus the 50 price leaves 50. The element's level label shows 1.
        Assert.Equal(50, GlobalVariables.Coins);
        Assert.True(Item(UpgradeKey.Fireball).IsUnlocked);
        Assert.Equal(1, Item(UpgradeKey.Fireball).CurrentLevel);
        Assert.True(Game.Shown("Upgrade"));
        Assert.Equal("100", Game.Text("Price"));
        Assert.Equal("1", Host.Find("Fireball").GetComponent<SkillElementController>().skillLevelLabel.text);

        // The upgrade costs 100, more than the 50 left. Nothing is spent, and a confirm window
        // offers the shop.
        Host.Click("Upgrade");
        Assert.Equal(50, GlobalVariables.Coins);
        Assert.Equal(1, Item(UpgradeKey.Fireball).CurrentLevel);
        Assert.Equal("Not enough coins. Go to the shop?", Game.Text("Message"));
        Host.Click("Yes");
        Host.Wait(1.1f);
        // Choosing Yes closes both windows and fades to the shop, whose hint points to Play.
        Assert.Null(Host.Find("SkillAboutWindow"));
        Assert.Null(Host.Find("ConfirmWindow"));
        Assert.Equal("Shop", Game.Screen);
        Assert.Equal("Tap Play to fight.", Game.Text("Hint"));
    }

    [Fact]
    public void HeroItemsArePaidInDiamondsAndOneIsSelectedInABranch()
    {
        Game.Start();
        Game.FadeTo(EGameState.SKILLS);
        Host.Click("HeroTab");
        Host.Click("SteelIcon");
        // Hero items are priced in diamonds, and unlocking SteelIcon spends 2 of the starting 5.
        Assert.Equal("Brilliant", Game.Sprite("Currency"));
        Host.Click("Unlock");
        Assert.Equal(3, GlobalVariables.Diamonds);
        // The first item bought in a branch becomes the selected one and shows its selection
        // frame, so Activate is hidden.
        Assert.Equal(SkillSelectState.SELECTED, Item(UpgradeKey.SteelIcon).SelectionState);
        Assert.True(Game.Shown("Upgrade"));
        Assert.False(Game.Shown("Activate"));
        Assert.True(Host.Find("SteelIcon").GetComponent<SkillElementController>().elementSelection.gameObject.activeSelf);
        Host.Click("Upgrade");
        Assert.Equal("Not enough diamonds. Go to the shop?", Game.Text("Message"));
        // Declining the shop keeps the about window open.
        Host.Click("No");
        Assert.True(Game.Shown("SkillAboutWindow"));
        Host.Click("Close");

        Unlock(UpgradeKey.SteelIcon, 2);
        GlobalVariables.HeroLevel = 2;
        Unlock(UpgradeKey.FireIcon, 1);
        Host.Click("FireIcon");
        Assert.True(Game.Shown("Activate"));
        // Activating FireIcon selects it and clears SteelIcon's selection, so only one item in the
        // branch is selected.
        Host.Click("Activate");
        Assert.Equal(SkillSelectState.SELECTED, Item(UpgradeKey.FireIcon).SelectionState);
        Assert.Equal(0, Item(UpgradeKey.SteelIcon).SelectionState);
        Assert.False(Game.Shown("Activate"));
        Assert.True(Game.Shown("Upgrade"));

        Item(UpgradeKey.FireIcon).CurrentLevel = 3;
        Item(UpgradeKey.FireIcon).SelectionState = 0;
        // At level 3 and deselected, the refreshed window offers Activate but hides both Upgrade
        // and Price.
        Host.Find("SkillAboutWindow").GetComponent<SkillAboutWindow>().UpdateWindow();
        Assert.True(Game.Shown("Activate"));
        Assert.False(Game.Shown("Upgrade"));
        Assert.False(Game.Shown("Price"));
    }

    [Fact]
    public void UnlockRulesFollowHeroLevelRootsAndBranches()
    {
        Game.Start();
        // On a fresh start Fireball can be unlocked. Wave can't, since it needs hero level 2.
        Assert.True(Item(UpgradeKey.Fireball).CheckCanBeUnlock());
        Assert.False(Item(UpgradeKey.Wave).CheckCanBeUnlock());
        Assert.False(Item(UpgradeKey.Wave).IsLockedBranch);
        Assert.True(Item(UpgradeKey.Meteorite).IsLockedBranch);
        Assert.True(Item(UpgradeKey.Inferno).IsLockedBranch);

        Unlock(UpgradeKey.Fireball, 1);
        // Unlocking Fireball opens Meteorite's branch. Meteorite itself waits until Fireball
        // reaches level 2.
        Assert.False(Item(UpgradeKey.Meteorite).IsLockedBranch);
        Assert.False(Item(UpgradeKey.Meteorite).CheckCanBeUnlock());
        Item(UpgradeKey.Fireball).CurrentLevel = 2;
        Assert.True(Item(UpgradeKey.Meteorite).CheckCanBeUnlock());

        Unlock(UpgradeKey.Meteorite, 2);
        GlobalVariables.HeroLevel = 3;
        // Inferno needs hero level 3 and both its roots. Meteorite alone is not enough until Wave
        // is learned too.
        Assert.False(Item(UpgradeKey.Inferno).CheckCanBeUnlock());
        Unlock(UpgradeKey.Wave, 1);
        Assert.True(Item(UpgradeKey.Inferno).CheckCanBeUnlock());

        UpgradeItem fireball = Item(UpgradeKey.Fireball);
        // When nothing is selected, the lookup for Fireball's branch returns Meteorite. Once
        // Fireball is selected, the lookup by Meteorite returns Fireball.
        Assert.Equal(UpgradeKey.Meteorite, fireball.GetSelectedElementInBranch(UpgradeKey.Fireball).key);
        Item(UpgradeKey.Fireball).SelectionState = SkillSelectState.SELECTED;
        Assert.Equal(UpgradeKey.Fireball, fireball.GetSelectedElementInBranch(UpgradeKey.Meteorite).key);
        Assert.Equal(UpgradeKey.Wave, fireball.GetSelectedElementInBranch(UpgradeKey.Wave).key);
    }

    [Fact]
    public void ConfirmWindowRunsItsHandlerAndCloses()
    {
        WindowsController windows = Game.Start();
        // CreateInstance builds a new window each time it is read. The no-handler is attached
        // before the first step.
        ConfirmWindow window = ConfirmWindow.CreateInstance;
        bool no = false;
        window.NoEvent = delegate { no = true; };
        Engine.Step();
        Assert.Same(windows.UIAnchor.transform, window.transform.parent);
        // The window sits under UIAnchor at z -500.
        Assert.Equal(-500, window.transform.localPosition.z);
        Host.Click("Yes");
        Assert.False(no);
        // Yes closes the window without calling the no-handler. Unity's bool test is false for the
        // destroyed window.
        Assert.False(window);

        ConfirmWindow.CreateInstance.NoEvent = delegate { no = true; };
        Engine.Step();
        Host.Click("No");
        Assert.True(no);
        Assert.Null(Host.Find("ConfirmWindow"));
    }

    [Fact]
    public void BoughtSkillsCoinsAndTutorialsSurviveARestart()
    {
        Game.Start();
        Game.FadeTo(EGameState.SKILLS);
        Host.Click("HeroTab");
        Host.Click("MagicTab");
        Host.Click("Fireball");
        Host.Click("Unlock");
        // The restart loads the saved state. The coins, the learned Fireball and Tutorial_2, done
        // by passing through the hero page, are still there.
        Game.Restart();
        Assert.Equal(50, GlobalVariables.Coins);
        Assert.Equal(1, Item(UpgradeKey.Fireball).CurrentLevel);
        Assert.True(Item(UpgradeKey.Fireball).IsUnlocked);
        Assert.True(TutorialManager.Instance.CheckTutorialState("Tutorial_2"));
    }
}
