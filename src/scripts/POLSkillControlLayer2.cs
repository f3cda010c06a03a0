/*
 * Builds and runs the skill tree screen. In Start it registers itself as the static Instance,
 * fills three scroll views from three name lists, and selects tab 0. Each list becomes a row of
 * POLSkillButton2 instances, where each skill's prerequisite is the one before it, with connector
 * lines between them. BuySkill charges currency2 or light bottles, marks the skill owned, posts
 * "CoinsNumberChanged" and refreshes every button. The Escape key returns to the map when no
 * popout is showing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class POLSkillControlLayer2 : MonoBehaviour,POLJoystickerController.JoystickerFocusReceiver {
	public List<Transform> skillTypeButtons;
	public List<Transform> skillScrolls;
  	public Transform skillButtonPrefab;
    public Transform skillIntervalLinePrefab;
    public List<string> skillType1Names;
    public List<string> skillType2Names;
    public List<string> skillType3Names;
    [System.Serializable]
    public class POLSkillIconLink {
        public string name;
        public Sprite icon;
    }
    public List<POLSkillIconLink> skillLinks;
    public Button backButton;
    public List<Sprite> skillTypeImages;
    /// <summary>
    /// Set in Start; POLSkillButton2.BuyButtonTapped reaches this screen through it.
    /// </summary>
    public static POLSkillControlLayer2 Instance;

	// Use this for initialization
	void Start () {
		Instance = this;
        SetupSkillButtons(skillType1Names, skillScrolls[0]);
		SetupSkillButtons(skillType2Names, skillScrolls[1]);
		SetupSkillButtons(skillType3Names, skillScrolls[2]);
        SkillTypeButtonTapped(0);
	}
	public void OnGameControllerFocus() {
		List<Button> buttons = new List<Button> (GetComponentsInChildren<Button> ());
		// On joystick focus, passes every child button to the joystick controller, together with
		// backButton.
		POLJoystickerController.Instance.FocusButtons (buttons, backButton);
	}
	public void OnGameControllerLostFocus() {

	}
    /// <summary>
    /// Lays out buttons at x = paddingX + i*space inside the scroll content. For example, with 3
    /// names the buttons sit at 170, 390 and 610, the lines at 280 and 500, and the content width
    /// becomes 170*2 + 220*3 = 1000, keeping its height.
    /// </summary>
    public void SetupSkillButtons(List<string> names, Transform skillScroll)
    {
        float paddingX = 170;
        float space = 220;
        for (int i = 0; i < names.Count; i++)
        {
            string skillName = names[i];
            // Skill i requires skill i-1; the first skill gets an empty prerequisite name.
            string preRequireSkillName=string.Empty;
            if(i>0) {
                preRequireSkillName = names[i-1];
            }
            Transform button = Instantiate(skillButtonPrefab);
            button.transform.parent = skillScroll.GetComponentInChildren<ScrollRect>().content;
            POLSkillButton2 control = button.GetComponent<POLSkillButton2>();
			control.preRequireSkillName = preRequireSkillName;
            control.skillName = skillName;
            control.myIndex = i;
            control.skillImageSprite = FindSpriteByName(skillName);
            // Runs after the name, prerequisite and sprite are set, because it reads them to
            // choose and draw the state.
            control.UpdateSkillState();
            button.localPosition = new Vector3(paddingX + i * space, 0, 0);
            // Scale is reset after reparenting because setting parent keeps the world transform,
            // which can change the local scale.
            button.localScale = Vector3.one;

            if (i > 0)
            {
                Transform interval = Instantiate(skillIntervalLinePrefab);
                interval.parent = button.parent;
                interval.localPosition = new Vector3(paddingX + (i - 0.5f) * space, 0, 0);
                interval.localScale = Vector3.one;
            }
        }
        Vector2 originSize = skillScroll.GetComponentInChildren<ScrollRect>().content.GetComponent<RectTransform>().sizeDelta;
        skillScroll.GetComponentInChildren<ScrollRect>().content.GetComponent<RectTransform>().sizeDelta = new Vector2(paddingX * 2 + space * names.Count, originSize.y);
    }
    Sprite FindSpriteByName(string name)
    {
        for (int i = 0; i < skillLinks.Count; i++)
        {
            POLSkillIconLink link = skillLinks[i];
            if (link.name == name)
            {
                return link.icon;
            }
        }
        // Returns null when no link matches, which leaves that button without a skill image.
        return null;
    }
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (!POLPopoutController.isShowingPopout )
            {
                POLMapUIController.Instance.BackToMapButtonTapped();
            }
        }
	}
	/// <summary>
	/// Tab mapping is HP 0, ENERGY 1, TIME 2, matching the order in which Start fills the scrolls.
	/// </summary>
	public void SkillTypeHPButtonTapped() {
		SkillTypeButtonTapped (0);
	}
	public void SkillTypeTIMEButtonTapped() {
		SkillTypeButtonTapped (2);
	}
	public void SkillTypeENERGYButtonTapped() {
		SkillTypeButtonTapped (1);
	}
	/// <summary>
	/// Shows only the scroll at index and highlights its tab. skillTypeImages holds two sprites per
	/// tab: normal at 2i and selected at 2i+1. For example, index 1 gives tab 1 sprite 3, while
	/// tabs 0 and 2 get sprites 0 and 4.
	/// </summary>
	public void SkillTypeButtonTapped(int index) {
		for (int i=0; i<skillScrolls.Count; i++) {
			Transform scroll = skillScrolls[i];
			if(i==index) {
                scroll.gameObject.SetActive(true);
			}else {
                scroll.gameObject.SetActive(false);
			}
		}
		for (int i = 0; i < skillTypeButtons.Count; i++) {
            Transform skillTypeButton = skillTypeButtons[i];
            if (i == index)
            {
				skillTypeButton.GetComponent<Image>().color = new Color(1,1,1,1);
                skillTypeButton.GetComponent<Image>().sprite = skillTypeImages[i * 2 + 1];
                skillTypeButton.localScale = new Vector3(1.23f, 1.23f, 1);
            }
            else
            {
                skillTypeButton.GetComponent<Image>().color = new Color(199.0f/255.0f,199.0f/255.0f,199.0f/255.0f,180.0f/255.0f);
                skillTypeButton.GetComponent<Image>().sprite = skillTypeImages[i * 2 ];
                skillTypeButton.localScale = new Vector3(1, 1, 1);
            }
            
		}
    }
    /// <summary>
    /// A positive currency2 cost is charged in currency2; otherwise price is charged in light
    /// bottles. When funds are short, nothing changes and a not-enough alert for that currency is
    /// shown. For example, with price 50, currency2 0 and 30 bottles, the alert appears and the
    /// skill stays unowned.
    /// </summary>
    public void BuySkill(string skillName)
    {
		GameDataEditor.GDESkillData skillData = PersistentSingleton<POLGameManager>.Instance.GetSkill(skillName);
		GameDataEditor.GDEPlayerDataData playerData = PersistentSingleton<POLGameManager>.Instance.playerData;
		int price = skillData.price;
		if(skillData.currency2>0) {
			price = skillData.currency2;
			if(playerData.currency2>=price) {
				playerData.currency2-=price;
				NotificationCenter.DefaultCenter.PostNotification (this, "CoinsNumberChanged");
				skillData.owned = true;
				POLAudioManager.PlayGameEffect(POLAudioManager.Instance.effect_skillUpgrade);
				// Refreshing every button lets the next skill in the row switch to TOBUY now that
				// its prerequisite is owned.
				UpdateAllButtons();
			}else {
				// error alert
				PersistentSingleton<POLGameManager>.Instance.POLCurrencyNotEnoughAlert(POLGameDataCenter.POLCurrencyType.POLCurrencyType_Currency2,true);
			}
			
		}else {
			if(playerData.numberOfLightBottle >= price) {
				playerData.numberOfLightBottle -= price;
				NotificationCenter.DefaultCenter.PostNotification (this, "CoinsNumberChanged");
				skillData.owned = true;
				POLAudioManager.PlayGameEffect(POLAudioManager.Instance.effect_skillUpgrade);
				UpdateAllButtons();
			}else {
				// error alert
				PersistentSingleton<POLGameManager>.Instance.POLCurrencyNotEnoughAlert(POLGameDataCenter.POLCurrencyType.POLCurrencyType_Light,true);
			}
		}
	}
	/// <summary>
	/// Collects every POLSkillButton2 under this screen, across all three scrolls, including
	/// inactive ones only if GetComponentsInChildren returns them by default (it does not).
	/// </summary>
	public void UpdateAllButtons() {
		List<POLSkillButton2> buttons = new List<POLSkillButton2>();
		buttons.AddRange(GetComponentsInChildren<POLSkillButton2>());
		foreach(POLSkillButton2 button in buttons) {
			button.UpdateSkillState();
		}
	}
}
