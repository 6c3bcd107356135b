using UnityEngine;
using Locale;

/// <summary>
/// Shows the hint of a tutorial step until the player completes it; completed steps are saved and
/// never shown again.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public static TutorialManager Instance;

    public UILabel hintLabel;

    private string shownTutorial;

    void Awake()
    {
        Instance = this;
    }

    public void ShowTutorial(string id)
    {
        if (CheckTutorialState(id)) return;
        shownTutorial = id;
        hintLabel.text = LocalizationDB.Instance.GetStringByKey(id);
        hintLabel.gameObject.SetActive(true);
    }

    public void CompleteTutorial(string id)
    {
        PlayerPrefs.SetInt(id, 1);
        if (shownTutorial == id)
        {
            hintLabel.gameObject.SetActive(false);
        }
    }

    public bool CheckTutorialState(string id)
    {
        return PlayerPrefs.GetInt(id) == 1;
    }
}
