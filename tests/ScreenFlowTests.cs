/*
 * Follows the screen changes that WindowsController makes through Game.Start, Game.FadeTo and
 * Game.Restart. For each change it checks the active screen, the music clip and the ad and
 * achievement counters kept in ConfigManager. Services.Calls is the log of outside service calls
 * that these assertions read.
 */
using UnityEngine;
using Xunit;

public class ScreenFlowTests
{
    [Fact]
    public void StartUpBuildsTheMainScreenBehindTheFade()
    {
        WindowsController windows = Game.Start();
        Assert.Equal("MainScreen", Game.Screen);
        // The new screen hangs under GUIPanel, and the fade object is hidden once start-up is
        // done.
        Assert.Same(windows.GUIPanel.transform, windows.ActiveScreen.transform.parent);
        Assert.False(windows.Fade.activeSelf);
        Assert.Equal("menu", MusicController.Instance.audio.clip.name);
        Assert.Contains("AdBuddiz.ShowAd", Services.Calls);
        // On the first start the ad counter reads 2 and the AdBuddiz ad is shown.
        Assert.Equal(2, ConfigManager.Instance.GetParameterAsInt("adCounter"));
        Assert.Equal(1, IWAchivementManager.Instance.GetAchiveByID("achive_fanat").CurrentPoints);
    }

    [Fact]
    public void GameBuildsItsSceneAndLaunchesTheGeneratorASecondAfterTheFade()
    {
        Game.Start();
        Game.FadeTo(EGameState.GAME);
        Assert.Equal("InGameGUI", Game.Screen);
        Assert.True(WindowsController.Instance.GameScene);
        Assert.Null(Host.Find("MainScreen"));
        Assert.Equal(1, ConfigManager.Instance.GetParameterAsInt("LevelTry1"));
        Assert.Equal("battle", MusicController.Instance.audio.clip.name);
        // The generator is already generating right after the fade. GameStarted only turns true
        // after one more second.
        Assert.True(Generator.Instance.Generating);
        Assert.False(Generator.Instance.GameStarted);
        Host.Wait(1);
        Assert.True(Generator.Instance.GameStarted);

        GameObject scene = WindowsController.Instance.GameScene;
        Game.FadeTo(EGameState.SKILLS);
        // Unity's overloaded bool makes a destroyed object test false, so this checks that leaving
        // the game destroys its scene.
        Assert.False(scene);
        Assert.Equal("SkillsScreen", Game.Screen);
        Assert.Equal("menu", MusicController.Instance.audio.clip.name);
        Assert.Equal(1f, MusicController.Instance.audio.volume);
    }

    [Fact]
    public void EscapePauseAndQuitSavesForTheNextStart()
    {
        WindowsController windows = Game.Start();
        // On the main screen, Escape needs one engine step to be read, and it opens the more-apps
        // page.
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.Contains("Chartboost.ShowMoreApps", Services.Calls);
        windows.ShowPause();
        Assert.True(Game.Shown("PauseScreen"));

        Game.Restart();
        Assert.Contains("Chartboost.ShowInterstitial", Services.Calls);
        // AdBuddiz.ShowAd was logged at the first start, so this only holds if the restart starts
        // a fresh call log. At counter 3 the Chartboost interstitial is shown instead.
        Assert.DoesNotContain("AdBuddiz.ShowAd", Services.Calls);
        Assert.Equal(3, ConfigManager.Instance.GetParameterAsInt("adCounter"));
        // The fanat achievement gains a point per start: 1, then 2.
        Assert.Equal(2, IWAchivementManager.Instance.GetAchiveByID("achive_fanat").CurrentPoints);
    }
}
