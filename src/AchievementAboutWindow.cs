/*
 * Shows one achievement in a popup. InitWindow stores the achievement ID and calls UpdateWindow,
 * which reads the achievement's state from IWAchivementManager and fills the icon, localized name,
 * description and progress. CloseWindow asks every UpdateWindow receiver under the UI root to
 * refresh, then destroys the popup.
 */
using UnityEngine;
using Locale;

public class AchievementAboutWindow : MonoBehaviour
{
    public UISprite AchiveIcon;
    public UILabel AchiveNameLabel;
    public UILabel AchiveDescLabel;
    public UILabel AchiveProgressLabel;

    private string _achievementId;

    public void InitWindow(string achievementId)
    {
        _achievementId = achievementId;
        UpdateWindow();
    }

    public void UpdateWindow()
    {
        IWAchive currentAchivement = IWAchivementManager.Instance.GetAchiveByID(this._achievementId);
        AchiveIcon.spriteName = currentAchivement.isAchived ? "kubok_achieved" : "kubok_notAchieved";

        // The localization keys are the achievement ID with "Name" or "Desc" appended.
        AchiveNameLabel.text = LocalizationDB.Instance.GetStringByKey(this._achievementId + "Name");
        AchiveDescLabel.text = LocalizationDB.Instance.GetStringByKey(this._achievementId + "Desc");
        // Progress is CurrentPoints over TargetPoints as a rounded percentage. The float cast
        // makes the division fractional, so 3 of 8 gives 37.5, which rounds to 38%.
        AchiveProgressLabel.text = Mathf.RoundToInt(currentAchivement.CurrentPoints / (float)currentAchivement.TargetPoints * 100) + "%";
    }

    private void ShowAchivements()
    {
        PlayGameServices.showAchievements();
    }

    public void CloseWindow()
    {
        WindowsController.Instance.UIRoot.BroadcastMessage("UpdateWindow", SendMessageOptions.DontRequireReceiver);
        GameObject.Destroy(gameObject);
    }
}
