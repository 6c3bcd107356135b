/*
 * Renders one skill tile from the UpgradesStorage entry for skillKey and opens a detail window
 * when it is tapped. UpdateSkillView reads the item fresh each time and toggles the colour icon,
 * sepia icon, lock icon, level label and selection highlight. It runs on Start, on every OnEnable
 * and whenever UpdateWindow is broadcast, which the lock windows do as they close. Click chooses
 * its window by the same CheckCanBeUnlock test the view uses, so the window matches what the tile
 * shows.
 */
using UnityEngine;
using Locale;
using Upgrades;

public class SkillElementController : MonoBehaviour {
	public UpgradeKey skillKey;
	public UILabel skillLevelLabel;
	public UISprite lockIcon;
	public UISprite skillIcon;
	public UISprite skillIconSepia;
	public GameObject skillLevelParentObject;
	public UISprite elementSelection;

	void OnEnable(){
		UpdateSkillView ();
	}

	void Start () {
		UpdateSkillView ();
	}

	/// <summary>
	/// There are three outcomes. An unlockable skill opens SkillAboutWindow, one in a locked branch
	/// opens SkillLockBranchWindow, and any other opens SkillLockInfoWindow; each window is
	/// parented to the top GUI panel and given skillKey.
	/// </summary>
	public void Click () {
		TutorialManager.Instance.CompleteTutorial ("Tutorial_2");
		UpgradeItem item = UpgradesStorage.Instance.GetItem (skillKey);
		if (item.CheckCanBeUnlock ()) {
			GameObject windowPrefab = (GameObject)Resources.Load ("Windows/SkillAboutWindow", (typeof(GameObject)));
			GameObject window = NGUITools.AddChild (WindowsController.Instance.TopGUIPanel, windowPrefab);
			SkillAboutWindow aboutWindow = window.GetComponent<SkillAboutWindow> ();
			aboutWindow.InitWindow (skillKey);
		} else {
			if(item.IsLockedBranch){
				Debug.Log("lock branch");
				GameObject windowPrefab = (GameObject)Resources.Load ("Windows/SkillLockBranchWindow", (typeof(GameObject)));
				GameObject window = NGUITools.AddChild (WindowsController.Instance.TopGUIPanel, windowPrefab);
				SkillLockBranchWindow lockWindow = window.GetComponent<SkillLockBranchWindow> ();
				lockWindow.InitWindow (skillKey);
			}else{
				GameObject windowPrefab = (GameObject)Resources.Load ("Windows/SkillLockInfoWindow", (typeof(GameObject)));
				GameObject window = NGUITools.AddChild (WindowsController.Instance.TopGUIPanel, windowPrefab);
				SkillLockInfoWindow lockWindow = window.GetComponent<SkillLockInfoWindow> ();
				lockWindow.InitWindow (skillKey);
			}
		}
	}

	public void UpdateSkillView(){
		UpgradeItem item = UpgradesStorage.Instance.GetItem (skillKey);
		if (item.CheckCanBeUnlock ()) {

			// If the skill is unlockable but not yet unlocked, the lock icon stays and the level
			// is hidden; once it is unlocked, the label shows CurrentLevel instead.
			if (!item.IsUnlocked) {
				lockIcon.gameObject.SetActive(true);
				skillLevelLabel.gameObject.SetActive(false);
			}else{
				lockIcon.gameObject.SetActive(false);
				skillLevelLabel.gameObject.SetActive(true);
				skillLevelLabel.text = item.CurrentLevel.ToString();
			}

			skillIconSepia.gameObject.SetActive(false);
			skillIcon.gameObject.SetActive(true);

			// Sprite names come from the key's enum name in lower case, with "_sepia" appended for
			// the greyed variant, so both atlas sprites must follow that naming.
			skillIcon.spriteName = item.key.ToString().ToLower();
			skillIcon.MarkAsChanged();
			skillIconSepia.spriteName = item.key.ToString().ToLower()+"_sepia";
			skillIconSepia.MarkAsChanged();
		} else {
			skillIconSepia.gameObject.SetActive(true);
			skillIcon.spriteName = item.key.ToString().ToLower();
			skillIcon.MarkAsChanged();
			skillIconSepia.spriteName = item.key.ToString().ToLower()+"_sepia";
			skillIconSepia.MarkAsChanged();

			skillIcon.gameObject.SetActive(false);
			skillLevelLabel.gameObject.SetActive(false);
			lockIcon.gameObject.SetActive(true);
		}
		// The highlight follows SelectionState alone, whatever the lock state.
		if (item.SelectionState == SkillSelectState.SELECTED) {
			elementSelection.gameObject.SetActive(true);
		} else {
			elementSelection.gameObject.SetActive(false);
		}

	}

	public void UpdateWindow () {
		UpdateSkillView ();
	}
}
