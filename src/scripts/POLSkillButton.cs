/*
 * Shows one skill node on the skill page. ResetButtonState picks the sprite and alpha from whether
 * this skill and its prerequisite are owned. A tap hands the button to POLSkillPageController to
 * be selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class POLSkillButton : MonoBehaviour {

  
	public int skillIndex;
	public string skillName = string.Empty;
	public string preRequireSkillName=string.Empty;
	public Image body;
	public Sprite lockedSprite;
	public Sprite originalSprite;
	// Use this for initialization
	void Start () {
		GetComponent<Button> ().onClick.AddListener (ButtonTapped);
	}

	/// <summary>
	/// There are three looks. If the prerequisite is owned but this skill is not, the normal sprite
	/// shows at 0.6 alpha. If this skill is owned, the normal sprite shows opaque. Otherwise the
	/// locked sprite shows, which includes an unowned skill whose prerequisite lookup returns null.
	/// originalSprite is taken from body on the first call so later calls can restore it.
	/// </summary>
	public void ResetButtonState() {
		if (!originalSprite) {
			originalSprite = body.sprite;
		}
		GameDataEditor.GDESkillData skillData = PersistentSingleton<POLGameManager>.Instance.GetSkill(skillName);
		GameDataEditor.GDESkillData preSkillData = PersistentSingleton<POLGameManager>.Instance.GetSkill(preRequireSkillName);
		if (preSkillData!=null && preSkillData.owned && !skillData.owned) {
			body.sprite = originalSprite;
			body.color = new Color (1, 1, 1, 0.6f);
		} else {
		if (skillData.owned) {
				body.sprite = originalSprite;
				body.color = new Color (1, 1, 1, 1f);
		} else {
			body.sprite = lockedSprite;
			body.color = new Color (1, 1, 1, 1f);
		}
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
	public void ButtonTapped() {
		POLSkillPageController.Instance.SkillButtonSelect (this);
	}
}
