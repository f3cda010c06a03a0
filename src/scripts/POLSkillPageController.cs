/*
 * Runs a skill page made of POLSkillButton nodes and one shared detail panel. Awake sets the
 * static Instance so buttons can report taps. Start collects the child buttons, refreshes their
 * looks and selects firstButton. Selecting a button moves a halo onto it and fills the title,
 * description, and either the owned label or the buy button, based on the skill's and its
 * prerequisite's owned flags. BuySkill marks the selected skill owned without charging any
 * currency, calls Set_skills on the player data, then refreshes and reselects.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class POLSkillPageController : MonoBehaviour {
	 public static POLSkillPageController Instance;
	 public POLSkillButton firstButton;
	 public Transform skillSelectHalo;
	 public Text skillTitleText;
	 public Text skillDesText;
	 public Button buySkillButton;
	 public Text ownText;
	 public List<POLSkillButton> buttons;
	 POLSkillButton selectingButton=null;
	// Use this for initialization
	void Awake () {
		Instance = this;
	}
	void Start () {
	   // Child buttons are appended to whatever list was assigned in the inspector.
	   buttons.AddRange(GetComponentsInChildren<POLSkillButton>());	
	   RefreshButtons();
	   SkillButtonSelect(firstButton);
	}
	void RefreshButtons() {
		foreach(POLSkillButton button in buttons) {
			button.ResetButtonState();
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
	public void BuySkill() {
		POLPopoutController.CreatePopoutAlert ( POLGameManager.GetTranslation ("PURCHASED"), POLGameManager.GetTranslation ("SKILL GET!"), POLPopoutController.PopoutWindowAlertType.MessageDismissWithDelay, null, string.Empty);
		// Relies on an earlier SkillButtonSelect; Start selects firstButton, so selectingButton is
		// set by the time a purchase can happen.
		GameDataEditor.GDESkillData skillData = PersistentSingleton<POLGameManager>.Instance.GetSkill(selectingButton.skillName);
		skillData.owned = true;
    	PersistentSingleton<POLGameManager>.Instance.playerData.Set_skills();
		RefreshButtons();
		SkillButtonSelect (selectingButton);
	}
	/// <summary>
	/// An owned skill shows its name, its description and the owned label. An unowned skill whose
	/// prerequisite is unowned shows the locked text with neither control. An unowned skill with no
	/// prerequisite, or an owned one, shows the buy button. If GetSkill returns null for the skill,
	/// only the selection and the halo change.
	/// </summary>
	public void SkillButtonSelect(POLSkillButton button) {
		selectingButton = button;
		skillSelectHalo.transform.position = button.transform.position;
		GameDataEditor.GDESkillData skillData = PersistentSingleton<POLGameManager>.Instance.GetSkill(button.skillName);
		GameDataEditor.GDESkillData preSkillData = PersistentSingleton<POLGameManager>.Instance.GetSkill(button.preRequireSkillName);
		if (skillData != null) {
			if(skillData.owned) {
				skillTitleText.text = skillData.name;
				skillDesText.text = POLGameManager.GetTranslation(skillData.des);
				buySkillButton.gameObject.SetActive(false);
				ownText.gameObject.SetActive(true);
			}else {
				if(preSkillData!=null && !preSkillData.owned) {
					skillTitleText.text = POLGameManager.GetTranslation("LOCKED");
					skillDesText.text = POLGameManager.GetTranslation("UNLOCK THE PREVIOUS SKILFIRST");
					ownText.gameObject.SetActive(false);
					buySkillButton.gameObject.SetActive(false);
				}else {
					skillTitleText.text = skillData.name;
					skillDesText.text = POLGameManager.GetTranslation(skillData.des);
					ownText.gameObject.SetActive(false);
					buySkillButton.gameObject.SetActive(true);
				}
			}
		}
	}
}
