/*
 * Drives the HUD button for one magic slot. UpdateWindow resolves which upgrade is selected in the
 * slot's branch and shows its icon, or a lock or low-mana overlay. UseMagic arms that skill in
 * MagicSkillController and registers OnUseMagic as the controller's callback. When a cast reports
 * back for this skill, the button starts a coroutine that counts useDeltaTime down and fills the
 * cooldown sprite. UseMagic refuses taps while useDeltaTime is positive.
 */
using UnityEngine;
using System.Collections;
using Upgrades;
using Locale;

public class MagicButton : MonoBehaviour {
    public UpgradeKey magicType;
    public UpgradeKey selectedItemKey;
    public UISprite skillIcon;

    public GameObject lockObject;
    public GameObject lowManaObject;

    public UIFilledSprite cooldownSprite;

    private MagicSkillParameters magicSkillParameters;
    /// <summary>
    /// Zero or less means ready; a positive value is the cooldown seconds still left.
    /// </summary>
    private float useDeltaTime = -1;

    public void Start()
    {
        UpdateWindow();
    }

    public void UpdateWindow()
    {
        UpgradeItem item = UpgradesStorage.Instance.GetItem(magicType);

        if (item.IsUnlocked)
        {
            // The branch's selected element decides both the icon and the skill this slot casts.
            UpgradeItem selectedItem = item.GetSelectedElementInBranch(item.key);
            selectedItemKey = selectedItem.key;

            skillIcon.gameObject.SetActive(true);
            // The sprite name is the enum name in lower case, so the atlas needs a sprite with
            // that exact name.
            skillIcon.spriteName = selectedItem.key.ToString().ToLower();
            skillIcon.MarkAsChanged();

            magicSkillParameters = UpgradesStorage.Instance.GetMagicParameters(selectedItem.key);

            lockObject.SetActive(false);
            // The mana cost is indexed by the selected upgrade's current level. MP equal to the
            // cost counts as enough, and the overlay is hidden.
            if (Hero.Instance.Stats.MP.Value >= magicSkillParameters.manaCost[selectedItem.CurrentLevel])
            {
                lowManaObject.SetActive(false);
            }
            else
            {
                lowManaObject.SetActive(true);
            }
        }
        else
        {
            skillIcon.gameObject.SetActive(false);
            lockObject.SetActive(true);
            lowManaObject.SetActive(false);
        }
    }

    public void UseMagic()
    {
        // Taps do nothing before the game starts, during cooldown or while mana is too low.
        if (!Generator.Instance.GameStarted) return;
        // The active state of lowManaObject serves as the mana check. It is only as current as the
        // last UpdateWindow call.
        if (useDeltaTime <= 0 && !lowManaObject.activeSelf)
        {
            TutorialManager.Instance.CompleteTutorial("Tutorial_6");
            MagicSkillController.Instance.ActivateMagic(this.selectedItemKey);
            // Plain assignment replaces any callback registered earlier. Only the button tapped
            // last is notified of the cast.
            MagicSkillController.Instance.OnUseMagic = OnUseMagic;

            Hero.Instance.UseMagicCount++;
            // Fireball, Meteorite and Inferno count toward achive_firemage. Wave, Tsunami and
            // Billow count toward achive_airmage. The three storm keys count toward
            // achive_destroyermage. Any other key updates no achievement.
            switch (magicType)
            {
                case UpgradeKey.Fireball:
                    IWAchivementManager.Instance.UpdateAchive("achive_firemage", 1);
                    break;
                case UpgradeKey.Meteorite:
                    IWAchivementManager.Instance.UpdateAchive("achive_firemage", 1);
                    break;
                case UpgradeKey.Inferno:
                    IWAchivementManager.Instance.UpdateAchive("achive_firemage", 1);
                    break;
                case UpgradeKey.Wave:
                    IWAchivementManager.Instance.UpdateAchive("achive_airmage", 1);
                    break;
                case UpgradeKey.Tsunami:
                    IWAchivementManager.Instance.UpdateAchive("achive_airmage", 1);
                    break;
                case UpgradeKey.Billow:
                    IWAchivementManager.Instance.UpdateAchive("achive_airmage", 1);
                    break;
                case UpgradeKey.ThunderStorm:
                    IWAchivementManager.Instance.UpdateAchive("achive_destroyermage", 1);
                    break;
                case UpgradeKey.FireStorm:
                    IWAchivementManager.Instance.UpdateAchive("achive_destroyermage", 1);
                    break;
                case UpgradeKey.AcidStorm:
                    IWAchivementManager.Instance.UpdateAchive("achive_destroyermage", 1);
                    break;
            }

            FlurryAndroid.logEvent("UseMagic_" + magicType);
        }
    }

    private void OnUseMagic(UpgradeKey upgradeKey)
    {
        this.transform.parent.audio.Play();
        // The cooldown starts only when the cast was this button's selected skill.
        if (upgradeKey == selectedItemKey)
        {
            ResetReuseTime();
        }
    }

    public void ResetReuseTime()
    {
        // The cooldown length comes from the parameters loaded in the last UpdateWindow. For
        // example, a cooldownTime of 10 sets 10 seconds remaining.
        useDeltaTime = magicSkillParameters.cooldownTime;
        StartCoroutine(UpdateReuseTime());
    }

    public IEnumerator UpdateReuseTime()
    {
        while (useDeltaTime > 0)
        {
            // The fill grows from 0 toward 1. With a cooldown of 10 and 4 seconds left, the fill
            // is 1 - 0.4 = 0.6. Clamp01 keeps the result inside 0..1.
            cooldownSprite.fillAmount = Mathf.Clamp01(1 - useDeltaTime / magicSkillParameters.cooldownTime);
            cooldownSprite.MarkAsChanged();

            yield return 0;
            // The countdown subtracts each frame's real duration after the yield, so it follows
            // game time.
            useDeltaTime -= Time.deltaTime;
        }
        // The sprite ends fully filled once useDeltaTime reaches zero or less, which is the same
        // state UseMagic treats as ready.
        cooldownSprite.fillAmount = 1;
        cooldownSprite.MarkAsChanged();
    }
}
