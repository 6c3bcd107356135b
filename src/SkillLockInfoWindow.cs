/*
 * Explains why a skill cannot be unlocked yet, showing its sepia icon, localized name and
 * description, the player level it opens at, and up to two prerequisite skills with their levels.
 * InitWindow must run first to store the key that UpdateWindow reads. CloseWindow broadcasts
 * UpdateWindow through the UI root so skill tiles redraw, then destroys the window.
 */
using UnityEngine;
using Upgrades;
using Locale;

public class SkillLockInfoWindow : MonoBehaviour {
	public UISprite skillIcon;
	public UILabel skillNameLabel;
	public UILabel skillDescriptionLabel;
	/// <summary>
	/// There are two fixed prerequisite slots: entry 0 of rootElementKeys fills slot 1 and entry 1
	/// fills slot 2.
	/// </summary>
	public GameObject rootElementContainer1;
	public GameObject rootElementContainer2;
	public UISprite rootElementIcon1;
	public UISprite rootElementIcon2;
	public UILabel rootSkillLevelLabel1;
	public UILabel rootSkillLevelLabel2;
	public UILabel reqPlayerLevel;
	private UpgradeKey currentSkillKey;
	
	public void InitWindow (UpgradeKey skillKey) {
		currentSkillKey = skillKey;
		UpdateWindow ();
	}
	
	public void UpdateWindow () {
		UpgradeItem item = UpgradesStorage.Instance.GetItem (currentSkillKey);
		skillIcon.spriteName = currentSkillKey.ToString ().ToLower ()+"_sepia";
		skillIcon.MarkAsChanged ();
		skillNameLabel.text = LocalizationDB.Instance.GetStringByKey (item.name);
		skillDescriptionLabel.text = LocalizationDB.Instance.GetStringByKey (item.description);
		reqPlayerLevel.text = item.playerLevelForOpen.ToString();
		// Only lengths one and two are laid out; an empty array, or one with more than two
		// entries, hides both slots.
		if (item.rootElementKeys.Length == 1) {
			rootElementContainer1.SetActive(true);
			rootElementContainer2.SetActive(false);
			UpgradeItem rootItem1 = UpgradesStorage.Instance.GetItem(item.rootElementKeys[0].rootElementKey);
			// Prerequisite icons use the plain, non-sepia sprite name of the root skill's key.
			rootElementIcon1.spriteName = rootItem1.key.ToString().ToLower();
			rootSkillLevelLabel1.text = item.rootElementKeys[0].rootElementLevel.ToString();
		} else if (item.rootElementKeys.Length == 2) {
			rootElementContainer1.SetActive(true);
			rootElementContainer2.SetActive(true);
			UpgradeItem rootItem1 = UpgradesStorage.Instance.GetItem(item.rootElementKeys[0].rootElementKey);
			rootElementIcon1.spriteName = rootItem1.key.ToString().ToLower();
			rootSkillLevelLabel1.text = item.rootElementKeys[0].rootElementLevel.ToString();
			UpgradeItem rootItem2 = UpgradesStorage.Instance.GetItem(item.rootElementKeys[1].rootElementKey);
			rootElementIcon2.spriteName = rootItem2.key.ToString().ToLower();
			rootSkillLevelLabel2.text = item.rootElementKeys[1].rootElementLevel.ToString();
		} else {
			rootElementContainer1.SetActive(false);
			rootElementContainer2.SetActive(false);
		}

	}
	
	public void CloseWindow () {
		WindowsController.Instance.UIRoot.BroadcastMessage("UpdateWindow", SendMessageOptions.DontRequireReceiver);
		Destroy (this.gameObject);
	}
}
