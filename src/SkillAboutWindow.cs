/*
 * Detail popup for one upgrade item. InitWindow stores the key, refreshes the popup and shows
 * Tutorial_3. UpdateWindow chooses which of the unlock, upgrade and activate buttons to show, and
 * fills the price and values from upgradesCost and upgradesValues indexed by CurrentLevel.
 * UpgradeSkill charges diamonds for Hero items and coins for the rest, then unlocks and levels the
 * item, or offers a trip to the shop. Several methods broadcast UpdateWindow under the UI root,
 * which refreshes this popup and any other listening views.
 */
using UnityEngine;
using Upgrades;
using Locale;

public class SkillAboutWindow : MonoBehaviour
{
    public UIButtonMessage unlockButton;
    public UIButtonMessage upgradeButton;
    public UIButtonMessage activateButton;

    public UISprite skillIcon;

    public UILabel skillNameLabel;
    public UILabel skillDescriptionLabel;
    public UILabel skillPrice;
    public UILabel currentLevelLabel;
    public UILabel nextLevelLabel;

    public UISprite currencyIcon;

    public UILabel nextLevelNameLabel;

    private UpgradeKey currentSkillKey;

    public void InitWindow(UpgradeKey skillKey)
    {
        currentSkillKey = skillKey;
        UpdateWindow();

        TutorialManager.Instance.ShowTutorial("Tutorial_3");
    }

    public void UpdateWindow()
    {
        UpgradeItem currentItem = UpgradesStorage.Instance.GetItem(currentSkillKey);

        // This is the max-level case: CurrentLevel is at the last index of upgradesValues. For
        // example, with Length 5 the levels run 0 to 4, and at level 4 the price and next-level
        // info are hidden.
        if (currentItem.CurrentLevel >= currentItem.upgradesValues.Length - 1)
        {
            unlockButton.gameObject.SetActive(false);
            upgradeButton.gameObject.SetActive(false);

            // At max level, Activate is offered only for a Hero item whose SelectionState is 0 and
            // that isn't SteelIcon.
            if (currentItem.type == UpgradesKeys.Hero)
            {
                if (currentItem.SelectionState == 0)
                {
                    if (currentItem.key == UpgradeKey.SteelIcon)
                    {
                        activateButton.gameObject.SetActive(false);
                    }
                    else
                    {
                        activateButton.gameObject.SetActive(true);
                    }
                    
                }
                else
                {
                    activateButton.gameObject.SetActive(false);
                }
            }
            else
            {
                activateButton.gameObject.SetActive(false);
            }


            int skillPriceInt = Mathf.RoundToInt(currentItem.upgradesCost[currentItem.CurrentLevel]);

            skillPrice.gameObject.SetActive(false);
            currentLevelLabel.text = currentItem.upgradesValues[currentItem.CurrentLevel].ToString();
            currencyIcon.gameObject.SetActive(false);

            nextLevelNameLabel.gameObject.SetActive(false);
            nextLevelLabel.gameObject.SetActive(false);
        }
        else
        {
            // Below max level, CheckCanBeUnlock gates both the unlock and upgrade buttons. When it
            // fails, both are hidden and the activate button keeps its previous state, which also
            // happens for a locked item.
            if (currentItem.CheckCanBeUnlock())
            {
                if (!currentItem.IsUnlocked)
                {
                    unlockButton.gameObject.SetActive(true);
                    upgradeButton.gameObject.SetActive(false);
                }
                else
                {
                    if (currentItem.type == UpgradesKeys.Hero)
                    {
                        if (currentItem.SelectionState == 0)
                        {
                            activateButton.gameObject.SetActive(true);
                            upgradeButton.gameObject.SetActive(false);
                        }
                        else
                        {
                            activateButton.gameObject.SetActive(false);
                            upgradeButton.gameObject.SetActive(true);
                        }
                        
                        // SteelIcon overrides the selection-based choice: it never offers Activate
                        // and always offers Upgrade.
                        if (currentItem.key == UpgradeKey.SteelIcon)
                        {
                            activateButton.gameObject.SetActive(false);
                            upgradeButton.gameObject.SetActive(true);    
                        }
                    }
                    else
                    {
                        activateButton.gameObject.SetActive(false);
                        upgradeButton.gameObject.SetActive(true);
                    }



                    unlockButton.gameObject.SetActive(false);
                }
            }
            else
            {
                unlockButton.gameObject.SetActive(false);
                upgradeButton.gameObject.SetActive(false);
            }

            // The displayed price is the cost of the current level, rounded. For example, a cost
            // of 149.6 shows as 150. Hero items are priced in diamonds and all others in coins.
            int skillPriceInt = Mathf.RoundToInt(currentItem.upgradesCost[currentItem.CurrentLevel]);
            skillPrice.text = skillPriceInt.ToString();
            currentLevelLabel.text = currentItem.upgradesValues[currentItem.CurrentLevel].ToString();
            currencyIcon.gameObject.SetActive(true);

            if (currentItem.type == UpgradesKeys.Hero)
            {
                SetCurrency(Currency.DIAMOND);
            }
            else
            {
                SetCurrency(Currency.COIN);
            }


            nextLevelNameLabel.gameObject.SetActive(true);
            // Reading CurrentLevel + 1 is in range because this branch runs only below the last
            // index.
            nextLevelLabel.text = currentItem.upgradesValues[currentItem.CurrentLevel + 1].ToString();
        }

        skillIcon.spriteName = currentSkillKey.ToString().ToLower();
        skillIcon.MarkAsChanged();

        // The item's name and description fields are localization keys.
        skillNameLabel.text = LocalizationDB.Instance.GetStringByKey(currentItem.name);
        skillDescriptionLabel.text = LocalizationDB.Instance.GetStringByKey(currentItem.description);
    }

    public void SetCurrency(Currency currency)
    {
        switch (currency)
        {
            case Currency.COIN:
                currencyIcon.spriteName = "Money";
                break;
            case Currency.DIAMOND:
                currencyIcon.spriteName = "Brilliant";
                break;
        }

        currencyIcon.MarkAsChanged();
    }

    public void UpgradeSkill()
    {
        TutorialManager.Instance.CompleteTutorial("Tutorial_3");
        UpgradeItem currentItem = UpgradesStorage.Instance.GetItem(currentSkillKey);

        // The charge uses the same rule as the displayed price, so the two always match.
        int skillPriceInt = Mathf.RoundToInt(currentItem.upgradesCost[currentItem.CurrentLevel]);

        if (currentItem.type == UpgradesKeys.Hero)
        {
            if (skillPriceInt <= GlobalVariables.Diamonds)
            {
                GlobalVariables.Diamonds -= skillPriceInt;

                // The first purchase also unlocks the item. For Hero items it selects the item
                // through ActivateSkill, which broadcasts a refresh.
                if (!currentItem.IsUnlocked)
                {
                    currentItem.IsUnlocked = true;
                    if (currentItem.type == UpgradesKeys.Hero)
                    {
                        ActivateSkill();
                    }
                }

                // The level rises after unlocking, so an unlock purchase also adds one to
                // CurrentLevel.
                currentItem.CurrentLevel++;
            }
            else
            {
                // When diamonds are short, a dialog with a localized message appears. Yes closes
                // this popup and fades to the shop. No only closes the dialog, because NoEvent is
                // left unset.
                ConfirmWindow win = ConfirmWindow.CreateInstance;
                win.InitConfirmWindow(LocalizationDB.Instance.GetStringByKey("messageNoDiamonds"));
                win.YesEvent = delegate()
                {
                    CloseWindow();
                    WindowsController.Instance.StartFadeTo(EGameState.SHOP);
                };
            }

        }
        else
        {
            if (skillPriceInt <= GlobalVariables.Coins)
            {
                GlobalVariables.Coins -= skillPriceInt;

                if (!currentItem.IsUnlocked)
                {
                    currentItem.IsUnlocked = true;
                    if (currentItem.type == UpgradesKeys.Hero)
                    {
                        ActivateSkill();
                    }
                }

                currentItem.CurrentLevel++;
            }
            else
            {
                ConfirmWindow win = ConfirmWindow.CreateInstance;
                win.InitConfirmWindow(LocalizationDB.Instance.GetStringByKey("messageNoCoins"));
                win.YesEvent = delegate()
                {
                    CloseWindow();
                    WindowsController.Instance.StartFadeTo(EGameState.SHOP);
                };
            }
        }

        // The refresh and analytics run whether or not the purchase succeeded, so the logged
        // ItemLevel may be unchanged.
        WindowsController.Instance.UIRoot.BroadcastMessage("UpdateWindow", SendMessageOptions.DontRequireReceiver);

        // The event name and the ItemKey parameter both use currentItem.type, not the item's key.
        FlurryAndroid.logEvent("UpgradeItem_" + currentItem.type);
        var parameters = new System.Collections.Generic.Dictionary<string, string>();
        parameters.Add("Level", GlobalVariables.ActiveMissionLevel.ToString());
        parameters.Add("ItemLevel", currentItem.CurrentLevel.ToString());
        parameters.Add("ItemKey", currentItem.type.ToString());
        FlurryAndroid.logEvent("UpgradeItem", parameters);
    }

    public void UnlockSkill()
    {
        UpgradeItem currentItem = UpgradesStorage.Instance.GetItem(currentSkillKey);

        // The call does nothing when the item can't be unlocked. Otherwise payment and unlocking
        // go through UpgradeSkill.
        if (!currentItem.CheckCanBeUnlock())
        {
            return;
        }

        UpgradeSkill();

        WindowsController.Instance.UIRoot.BroadcastMessage("UpdateWindow", SendMessageOptions.DontRequireReceiver);

        // This event is logged even if UpgradeSkill fell short of currency and showed the shop
        // dialog instead.
        FlurryAndroid.logEvent("UnlockItem_" + currentItem.type);
    }

    public void ActivateSkill()
    {
        UpgradeItem currentItem = UpgradesStorage.Instance.GetItem(currentSkillKey);
        currentItem.SelectionState = SkillSelectState.SELECTED;
        WindowsController.Instance.UIRoot.BroadcastMessage("UpdateWindow", SendMessageOptions.DontRequireReceiver);
    }

    public void CloseWindow()
    {
        // Tutorial_4 is shown before the views refresh and the popup is destroyed.
        TutorialManager.Instance.ShowTutorial("Tutorial_4");

        WindowsController.Instance.UIRoot.BroadcastMessage("UpdateWindow", SendMessageOptions.DontRequireReceiver);
        GameObject.Destroy(gameObject);
    }
}
