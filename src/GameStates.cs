public enum EGameState { GAMEOVER, END_SCREEN, GAME, SKILLS, MAIN_SCREEN, FORTUNE_WHEEL, SHOP }

public enum EState { SETUP, INITIALIZING, WORK, LOADING_OBJECTS }

public enum Currency { COIN, DIAMOND }

/// <summary>
/// Values of UpgradeItem.SelectionState: 0 is not selected.
/// </summary>
public static class SkillSelectState
{
    public const int SELECTED = 1;
}
