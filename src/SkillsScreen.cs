/*
 * The skills screen, with three pages held in Pages. Index 0 is shown by ShowHeroPage, 1 by
 * ShowFortPage and 2 by ShowMagicPage, so Pages needs at least three entries. The first Update
 * runs Init, which opens the magic page and shows Tutorial_1.
 */
using UnityEngine;

public class SkillsScreen : BasicWindow
{
    public static SkillsScreen Instance;

    public GameObject[] Pages;

    /// <summary>
    /// This is set during the first Update. Until then, ShowHeroPage ignores calls.
    /// </summary>
    bool InitAfterUpdate = false;

    void OnEnable()
    {
    }

    void Start()
    {
    }

    public void ToFortune()
    {
        WindowsController.Instance.StartFadeTo(EGameState.FORTUNE_WHEEL);
    }

    public void ToMainMenu()
    {
        WindowsController.Instance.StartFadeTo(EGameState.MAIN_SCREEN);
    }

    public void Init()
    {
        ShowMagicPage();
        TutorialManager.Instance.ShowTutorial("Tutorial_1");
    }

    public override void Close()
    {
        TutorialManager.Instance.CompleteTutorial("Tutorial_4");
        // Close fades to the game only when the active level is 250 or less. Above that, it
        // completes the tutorial but stays on this screen.
        if (LevelStatistics.ActiveLevel <= 250)
        {
            WindowsController.Instance.StartFadeTo(EGameState.GAME);
        }
    }

    public void Update()
    {
        if (!InitAfterUpdate)
        {
            Init();
            InitAfterUpdate = true;
        }
    }

    public void ShowHeroPage()
    {
        if (InitAfterUpdate)
        {
            Pages[0].SetActive(true);
            Pages[1].SetActive(false);
            Pages[2].SetActive(false);

            // Tutorial_2 appears only when CheckTutorialState returns true for Tutorial_1 right
            // after it is marked complete.
            TutorialManager.Instance.CompleteTutorial("Tutorial_1");
            if (TutorialManager.Instance.CheckTutorialState("Tutorial_1"))
                TutorialManager.Instance.ShowTutorial("Tutorial_2");
        }
    }

    public void ShowFortPage()
    {
        Pages[0].SetActive(false);
        Pages[1].SetActive(true);
        Pages[2].SetActive(false);
    }

    public void ShowMagicPage()
    {
        Pages[0].SetActive(false);
        Pages[1].SetActive(false);
        Pages[2].SetActive(true);
    }
}
