/*
 * Shows one skill in a horizontal skill row as one of three child panels (locked, to-buy,
 * unlocked), with only one active at a time. UpdateSkillState works out the state from the owned
 * flags of this skill and its prerequisite. ChangeToState stores that state, and UpdateState
 * switches panels and fills the shown panel's "num" text and "Image" children. In the to-buy state
 * it also fills in a buy button. Tapping buy passes the skill name to
 * POLSkillControlLayer2.BuySkill, which refreshes all buttons after a purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class POLSkillButton2 : MonoBehaviour {
	public enum POLSkillButton2State {
		LOCKED,
		TOBUY,
		UNLOCKED
	};
	public POLSkillButton2State state;
	public Transform skillStateUnlocked;
	public Transform skillStateLocked;
	public Transform skillStateToBuy;
	public Transform currentShowingTransform;
	public Text numText;
	public int myIndex;
	public Sprite lockedImageSprite;
	public Sprite skillImageSprite;
	public Text skillDesText;
	public Image skillImage;
	public string skillName = string.Empty;
	public string preRequireSkillName = string.Empty;
	
	void Start()
	{
	    UpdateSkillState();
	}

	void Update () {
	
	}

	/// <summary>
	/// An unowned skill becomes TOBUY when its prerequisite is owned or there is none (GetSkill
	/// returns null). It becomes LOCKED when the prerequisite exists but is not owned, and UNLOCKED
	/// once the skill is owned. For example, the first skill in a row has an empty prerequisite
	/// name; if that lookup yields null, the skill is buyable right away.
	/// </summary>
	public void UpdateSkillState() {
		GameDataEditor.GDESkillData skillData = PersistentSingleton<POLGameManager>.Instance.GetSkill(skillName);
		GameDataEditor.GDESkillData preSkillData = PersistentSingleton<POLGameManager>.Instance.GetSkill(preRequireSkillName);
		if (preSkillData!=null && preSkillData.owned && !skillData.owned) {
			ChangeToState (POLSkillButton2State.TOBUY);
		} else {
			if(preSkillData==null && !skillData.owned) {
				ChangeToState (POLSkillButton2State.TOBUY);
			} else {
        	if (skillData.owned) {
          		ChangeToState(POLSkillButton2State.UNLOCKED);
       	 	}else {
            	ChangeToState(POLSkillButton2State.LOCKED);
       		}
			}
      }
	  // numText lives outside the state panels and shows the translated skill name.
	  numText.text = POLGameManager.GetTranslation(skillName);
	}
	public void ChangeToState(POLSkillButton2State st) {
		state = st;
		UpdateState();
	}
	public void UpdateState() {
		if (state == POLSkillButton2State.LOCKED) {
			currentShowingTransform = skillStateLocked;
			skillStateLocked.gameObject.SetActive(true);
			skillStateUnlocked.gameObject.SetActive(false);
			skillStateToBuy.gameObject.SetActive(false);
		} else if(state == POLSkillButton2State.UNLOCKED) {
			currentShowingTransform = skillStateUnlocked;
			skillStateLocked.gameObject.SetActive(false);
			skillStateUnlocked.gameObject.SetActive(true);
			skillStateToBuy.gameObject.SetActive(false);
		}  else if(state == POLSkillButton2State.TOBUY) {
			currentShowingTransform = skillStateToBuy;
			skillStateLocked.gameObject.SetActive(false);
			skillStateUnlocked.gameObject.SetActive(false);
			skillStateToBuy.gameObject.SetActive(true);
		} 
		// Each state panel must have children named "num" and "Image", looked up fresh on every
		// call.
		Text numTextControl = currentShowingTransform.FindChild("num").GetComponent<Text>();
		Image skillImageControl = currentShowingTransform.FindChild("Image").GetComponent<Image>();
		GameDataEditor.GDESkillData skillData = PersistentSingleton<POLGameManager>.Instance.GetSkill(skillName);
		if (state == POLSkillButton2.POLSkillButton2State.UNLOCKED) {
			numTextControl.text = POLGameManager.GetTranslation(skillData.des);
			skillImageControl.sprite = skillImageSprite;
		}
		numText.color = new Color (61.0f/255.0f,59.0f/255.0f,51.0f/255.0f,1);
			if (state == POLSkillButton2State.LOCKED) {
				numTextControl.text = POLGameManager.GetTranslation("LOCKED");
				// The name label is hidden only in the locked state, where the panel text already
				// reads the translated "LOCKED".
				numText.gameObject.SetActive(false);
			} else {
				numText.gameObject.SetActive(true);
			}
		if (state == POLSkillButton2.POLSkillButton2State.TOBUY) {
            numTextControl.text = POLGameManager.GetTranslation(skillData.des);
            skillImageControl.sprite = skillImageSprite;
			Button buyButton = currentShowingTransform.FindChild("buyButton").GetComponent<Button>();
			Text  priceText = buyButton.GetComponentInChildren<Text>();
			// Child 0 of the buy button is treated as its currency icon.
			buyButton.transform.GetChild(0).GetComponent<Image>().preserveAspect = true;
			// A positive currency2 cost takes priority over price and swaps the icon to the map's
			// currency2 sprite; otherwise the icon sprite is left as set on the prefab.
			if(skillData.currency2>0) {
				buyButton.transform.GetChild(0).GetComponent<Image>().sprite = POLMapUIController.Instance.currency2Sprite;
				buyButton.transform.GetChild(0).GetComponent<Image>().color = Color.black;
				priceText.text = skillData.currency2+"";
			}else {
				buyButton.transform.GetChild(0).GetComponent<Image>().color = Color.black;
				priceText.text = skillData.price+"";
			}
			// Clears listeners first because UpdateState runs again after every purchase;
			// otherwise each refresh would add another BuySkill call per tap.
			buyButton.onClick.RemoveAllListeners();
			buyButton.onClick.AddListener(BuyButtonTapped);
        }

	}
	public void BuyButtonTapped() {
		POLSkillControlLayer2.Instance.BuySkill (skillName);
	}
}
