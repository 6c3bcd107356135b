// The host example: builds the game's main scene in code (engine scenes are not written), runs the
// frames and takes typed commands: click NAME, tap X Y, key escape, wait SECONDS, show, quit.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Every method here drives the static Engine scene. Start must run before Find, Click, Tap, Show
/// or Wait have anything to act on, and each Start discards the scene before it.
/// </summary>
public static class Host
{
    /// <summary>
    /// A new scene on the saved state of prefsFile: the UI root with its camera, anchor, panels and
    /// fade overlay, the music, tutorial and magic controllers, and WindowsController wired to them.
    /// </summary>
    public static WindowsController Start(string prefsFile)
    {
        // Clears the earlier scene, its coroutines, pending invokes and the clock, so a second
        // Start begins from an empty scene.
        Engine.Reset();
        PlayerPrefs.file = prefsFile;
        GameObject uiRoot = new GameObject("UI Root");
        Camera guiCamera = Child(uiRoot, "Camera").AddComponent<Camera>();
        GameObject anchor = Child(uiRoot, "Anchor");
        GameObject panel = Child(anchor, "Panel");
        GameObject topPanel = Child(anchor, "TopPanel");
        GameObject fade = Child(topPanel, "Fade");
        fade.AddComponent<UISprite>().spriteName = "black";
        fade.SetActive(false);

        TutorialManager tutorial = new GameObject("TutorialManager").AddComponent<TutorialManager>();
        tutorial.hintLabel = Child(topPanel, "Hint").AddComponent<UILabel>();
        tutorial.hintLabel.gameObject.SetActive(false);

        GameObject music = new GameObject("MusicController");
        // The AudioSource sits on the controller's own object because MusicController reaches it
        // through audio, which looks it up with GetComponent on that object.
        music.AddComponent<AudioSource>();
        MusicController musicController = music.AddComponent<MusicController>();
        musicController.menuSound = new AudioClip { name = "menu" };
        musicController.battleSound = new AudioClip { name = "battle" };

        GameObject magic = new GameObject("MagicSkillController");
        magic.AddComponent<AudioSource>();
        MagicSkillController magicController = magic.AddComponent<MagicSkillController>();
        magicController.fireMagicSound = new AudioClip { name = "fire" };
        magicController.airMagicSound = new AudioClip { name = "air" };
        magicController.universMagicSound = new AudioClip { name = "univers" };

        // AddComponent runs any Awake of WindowsController at once, before the fields below are
        // set. They are in place by its Start, which the next Engine.Step calls.
        WindowsController windows = new GameObject("WindowsController").AddComponent<WindowsController>();
        windows.UIRoot = uiRoot;
        windows.UIAnchor = anchor;
        windows.GUIPanel = panel;
        windows.TopGUIPanel = topPanel;
        windows.GUICamera = guiCamera;
        windows.Fade = fade;
        return windows;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        // Setting the parent takes the object out of the scene roots, so only top objects such as
        // UI Root remain roots.
        go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// Steps whole frames of Engine.FrameTime until their sum reaches seconds: Wait(1) runs about
    /// 30 frames, and zero or a negative value runs none.
    /// </summary>
    public static void Wait(float seconds)
    {
        for (float t = 0; t < seconds; t += Engine.FrameTime) Engine.Step();
    }

    /// <summary>The active object of that name that was added last, the one on top.</summary>
    public static GameObject Find(string name)
    {
        // Engine.All walks root by root, each one depth-first, so the match that comes last in
        // that walk wins. Gives null when nothing active matches.
        return Engine.All().LastOrDefault(g => g.activeInHierarchy && g.name == name);
    }

    public static void Click(string name)
    {
        // Find must not give null here. SendMessage calls OnClick on every script of the object,
        // and the step afterwards lets the frame apply what the click started, such as a Destroy.
        Find(name).SendMessage("OnClick");
        Engine.Step();
    }

    public static void Tap(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Input.PressMouse(true);
        // Press and release each get their own frame, so an Update that polls the mouse sees the
        // press in one frame and the release in the next.
        Engine.Step();
        Input.PressMouse(false);
        Engine.Step();
    }

    public static string Show()
    {
        StringBuilder text = new StringBuilder();
        // Only active top objects are printed, and Print descends only into active children, so
        // hidden panels and their contents are left out.
        foreach (GameObject root in Engine.All().Where(g => g.transform.parent == null && g.activeSelf)) Print(root, 0, text);
        return text.ToString();
    }

    static void Print(GameObject go, int depth, StringBuilder text)
    {
        // Indents one space for each level, so Panel, under Anchor under UI Root, is indented two
        // spaces.
        text.Append(' ', depth).Append(go.name);
        UILabel label = go.GetComponent<UILabel>();
        UISprite sprite = go.GetComponent<UISprite>();
        UIFilledSprite filled = go.GetComponent<UIFilledSprite>();
        UISlider slider = go.GetComponent<UISlider>();
        if (label != null) text.Append(" \"" + label.text + "\"");
        // A sprite with an empty name prints nothing.
        if (sprite != null && sprite.spriteName != "") text.Append(" [" + sprite.spriteName + "]");
        // Uses the invariant culture and two decimals: 0.5 prints 0.50 whatever the machine's
        // locale.
        if (filled != null) text.Append(" fill " + filled.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
        if (slider != null) text.Append(" slider " + slider.sliderValue.ToString("0.00", CultureInfo.InvariantCulture));
        text.AppendLine();
        foreach (Transform child in go.transform)
            if (child.gameObject.activeSelf) Print(child.gameObject, depth + 1, text);
    }

    /// <summary>
    /// Starts on the saved state in playerprefs.txt; an argument names a screen (EGameState) to fade to first.
    /// </summary>
    static void Main(string[] args)
    {
        Start("playerprefs.txt");
        // One second of frames lets every new script run Start and its first Updates before any
        // command.
        Wait(1);
        if (args.Length > 0)
        {
            // Enum.Parse is case-sensitive here: SHOP works, while shop throws ArgumentException.
            WindowsController.Instance.StartFadeTo((EGameState)Enum.Parse(typeof(EGameState), args[0]));
            Wait(1.5f);
        }
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Words are split on single spaces. An unknown first word matches no case and does
            // nothing, not even a frame step.
            string[] words = line.Trim().Split(' ');
            switch (words[0])
            {
                case "click":
                    // Checks first, since Click on a name with no active object would dereference
                    // null.
                    if (Find(words[1]) == null) Console.WriteLine("no active " + words[1]);
                    else Click(words[1]);
                    break;
                case "tap":
                    Tap(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                    break;
                case "key":
                    // Only escape is mapped; any other key name still advances one frame.
                    if (words[1] == "escape") Input.PressKey(KeyCode.Escape);
                    Engine.Step();
                    break;
                case "wait":
                    Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Console.Write(Show());
                    break;
                case "quit":
                    // Both quit and the end of input send OnApplicationQuit before leaving.
                    Engine.Quit();
                    return;
            }
        }
        Engine.Quit();
    }
}
