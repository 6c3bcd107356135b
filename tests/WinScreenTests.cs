/*
 * Drives the end-of-level screen through fades and taps, and checks rewards, hero level-up, ads
 * and social buttons. Win fills LevelStatistics and clears the call log before fading to the end
 * screen. Because of that clear, later call checks only see what the end screen did. The win
 * screen counts its numbers up over time. A tap skips to the final values, and the tests wait or
 * tap before reading labels.
 */
using UnityEngine;
using Xunit;

public class WinScreenTests
{
    static void Win(int kills, int coins, int diamonds, int expiriens, float life)
    {
        LevelStatistics.Kills = kills;
        LevelStatistics.Coins = coins;
        LevelStatistics.Diamonds = diamonds;
        LevelStatistics.Expiriens = expiriens;
        LevelStatistics.Life = life;
        // Clearing here drops the calls made at start-up, such as the start ad, from what the test
        // sees.
        Services.Calls.Clear();
        Game.FadeTo(EGameState.END_SCREEN);
    }

    [Fact]
    public void WinScreenCountsTheLevelUpAndLevelsTheHeroUp()
    {
        Game.Start();
        Win(30, 40, 2, 350, 1);
        // A win moves the active mission from 1 to 2.
        Assert.Equal(2, GlobalVariables.ActiveMissionLevel);
        Assert.Equal("100%", Game.Text("Life"));
        Assert.Contains("logEvent LevelComplete Level=1,LevelTry=0,MoneyOnLevel=0", Services.Calls);
        Assert.Contains("AdBuddiz.ShowAd", Services.Calls);
        // The defender achievement is gained only with full life, 1. At 0.5 the next test expects
        // 0.
        Assert.Equal(1, IWAchivementManager.Instance.GetAchiveByID("achive_defender").CurrentPoints);
        // Coins and diamonds are credited right away: 100 + 40 = 140 and 5 + 2 = 7. The count-up
        // that follows does not credit them again.
        Assert.Equal(140, GlobalVariables.Coins);
        Assert.Equal(7, GlobalVariables.Diamonds);

        Host.Wait(2);
        Assert.Equal("30", Game.Text("Kills"));
        Assert.Equal("40", Game.Text("Coins"));
        Assert.Equal("350", Game.Text("Expiriens"));
        // 350 experience from level 1 gives 100 for level 2, then 200 for level 3. That leaves 50
        // toward the 300 that level 3 needs.
        Assert.Equal(3, GlobalVariables.HeroLevel);
        Assert.Equal(50, GlobalVariables.HeroExpiriens);
        Assert.Equal("50/300", Game.Text("Progress"));
        Assert.Equal("3", Game.Text("Level"));
        Assert.Equal(140, GlobalVariables.Coins);
    }

    [Fact]
    public void ATapFinishesTheCountsAndContinueGoesToTheSkills()
    {
        Game.Start();
        Win(200, 40, 2, 150, 0.5f);
        Assert.Equal(0, IWAchivementManager.Instance.GetAchiveByID("achive_defender").CurrentPoints);
        Host.Tap(100, 100);
        Assert.Equal("200", Game.Text("Kills"));
        Assert.Equal("150", Game.Text("Expiriens"));
        // 150 experience from level 1 gives 100 for level 2 and leaves 50.
        Assert.Equal(2, GlobalVariables.HeroLevel);
        Assert.Equal(50, GlobalVariables.HeroExpiriens);
        // The tap finishes the count-up and completes Tutorial_7.
        Assert.True(TutorialManager.Instance.CheckTutorialState("Tutorial_7"));
        Host.Click("Continue");
        Host.Wait(1.1f);
        Assert.Equal("SkillsScreen", Game.Screen);
    }

    [Fact]
    public void ATapDuringTheFadeInKeepsTheHerosExperience()
    {
        Game.Start();
        GlobalVariables.HeroLevel = 75;
        GlobalVariables.HeroExpiriens = 60;
        LevelStatistics.Expiriens = 30;
        // StartFadeTo starts the fade without finishing it, so the tap at 0.6 s lands during the
        // fade.
        WindowsController.Instance.StartFadeTo(EGameState.END_SCREEN);
        Host.Wait(0.6f);
        Host.Tap(100, 100);
        Host.Wait(1);
        // Level 75 with 60 + 30 experience keeps the level and ends at 90. The tap during the fade
        // neither loses nor doubles the gain.
        Assert.Equal(90, GlobalVariables.HeroExpiriens);
        Assert.Equal(1, IWAchivementManager.Instance.GetAchiveByID("achive_researcher").CurrentPoints);
    }

    [Fact]
    public void FacebookGivesTheLevelsRewardOncePerLevelAndTwitterPosts()
    {
        Game.Start();
        Win(1, 40, 2, 1, 1);
        IWFacebookApiManager.Instance.SignIn();
        Host.Click("Facebook");
        Host.Click("Facebook");
        // Facebook grants the level's reward once more, 40 coins and 2 diamonds, however many
        // times it is clicked.
        Assert.Equal(180, GlobalVariables.Coins);
        Assert.Equal(9, GlobalVariables.Diamonds);
        Host.Click("Twitter");
        Assert.Contains("Twitter.Post I am defending my fort! Join me.", Services.Calls);
    }

    [Fact]
    public void AnAdShowsOnEveryFifthWinOrLoseScreen()
    {
        WindowsController windows = Game.Start();
        // The win/lose counter goes up by one per end screen. At 1 it shows no ad.
        windows.winLoseShows = 1;
        Win(1, 1, 1, 1, 1);
        Assert.DoesNotContain("AdBuddiz.ShowAd", Services.Calls);
        Assert.Equal(2, windows.winLoseShows);

        windows.winLoseShows = 5;
        // At count 5 an ad is shown. With adCounterWin at 2, it is the Chartboost interstitial,
        // and the counter moves to 3.
        ConfigManager.Instance.SetParameterAsInt("adCounterWin", 2);
        Win(1, 1, 1, 1, 1);
        Assert.Contains("Chartboost.ShowInterstitial", Services.Calls);
        Assert.Equal(3, ConfigManager.Instance.GetParameterAsInt("adCounterWin"));
    }

    /// <summary>
    /// Adds a child object with one component, to build window widgets by hand.
    /// </summary>
    static T Part<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    [Fact]
    public void AchievementWindowShowsProgressAndAchieved()
    {
        WindowsController windows = Game.Start();
        GameObject go = new GameObject("AchievementAboutWindow");
        go.transform.parent = windows.TopGUIPanel.transform;
        AchievementAboutWindow window = go.AddComponent<AchievementAboutWindow>();
        window.AchiveIcon = Part<UISprite>(go, "Icon");
        window.AchiveNameLabel = Part<UILabel>(go, "Name");
        window.AchiveDescLabel = Part<UILabel>(go, "Description");
        window.AchiveProgressLabel = Part<UILabel>(go, "Progress");

        // 19 of the 50 fire spells give 38% and the not-achieved cup.
        IWAchivementManager.Instance.UpdateAchive("achive_firemage", 19);
        window.InitWindow("achive_firemage");
        Assert.Equal("kubok_notAchieved", window.AchiveIcon.spriteName);
        Assert.Equal("Fire mage", window.AchiveNameLabel.text);
        Assert.Equal("Cast 50 fire spells.", window.AchiveDescLabel.text);
        Assert.Equal("38%", window.AchiveProgressLabel.text);
        // The player achievement is earned at start-up, so it shows 100% and the achieved cup.
        window.InitWindow("achive_player");
        Assert.Equal("kubok_achieved", window.AchiveIcon.spriteName);
        Assert.Equal("100%", window.AchiveProgressLabel.text);

        // ShowAchivements is reached by message and opens the Play Games achievements list.
        go.SendMessage("ShowAchivements");
        Assert.Contains("PlayGames.showAchievements", Services.Calls);
        window.CloseWindow();
        // The close takes effect after one engine step, after which the destroyed window tests
        // false.
        Engine.Step();
        Assert.False(window);
    }
}
