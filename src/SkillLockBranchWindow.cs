/*
 * Shows a skill whose branch is locked, using its sepia icon and its localized name and
 * description. InitWindow stores the key and fills the labels. CloseWindow broadcasts UpdateWindow
 * under the UI root so open skill tiles refresh before this window is destroyed.
 */
using UnityEngine;
using Upgrades;
using Locale;

public class SkillLockBranchWindow : MonoBehaviour {
	public UISprite skillIcon;
	public UILabel skillNameLabel;
	public UILabel skillDescriptionLabel;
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
	}

	public void CloseWindow () {
		WindowsController.Instance.UIRoot.BroadcastMessage("UpdateWindow", SendMessageOptions.DontRequireReceiver);
		Destroy (this.gameObject);
	}
}
