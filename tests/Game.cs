using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the host's scene, each time on a saved state of its own.</summary>
static class Game
{
    public static string prefsFile;

    public static WindowsController Start(bool android = false, bool newState = true)
    {
        Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
        if (newState) prefsFile = Path.GetTempFileName();
        WindowsController windows = Host.Start(prefsFile);
        Host.Wait(1);
        return windows;
    }

    /// <summary>Quits as the player does and starts again on the same saved state.</summary>
    public static WindowsController Restart()
    {
        Engine.Quit();
        return Start(newState: false);
    }

    public static void FadeTo(EGameState state)
    {
        WindowsController.Instance.StartFadeTo(state);
        Host.Wait(1.1f);
    }

    public static string Screen { get { return WindowsController.Instance.ActiveScreen.name; } }

    public static string Text(string name) { return Host.Find(name).GetComponent<UILabel>().text; }

    public static string Sprite(string name) { return Host.Find(name).GetComponent<UISprite>().spriteName; }

    public static bool Shown(string name) { return Host.Find(name) != null; }
}
