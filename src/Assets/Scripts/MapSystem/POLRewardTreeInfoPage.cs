/*
 * Fills an info panel for one reward-tree level lv with translated labels, the energy, light and
 * crystal reward ranges as "min~max", and up to three character images for possible skin rewards.
 * It is filled once from Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class POLRewardTreeInfoPage : MonoBehaviour {
	public Text levelText;
	public Text mayHaveCharsText;
	public Image c1Image;
	public Image c2Image;
	public Image c3Image;
	public Text mayHaveNumberText;



	public Text energyText;
	public Text lightText;
	public Text crystalText;

	public Transform energy;
	public Transform light;
	public Transform crystal;

	public int lv = 0;

	public void UpdateText()
	{
		// lv counts from 0, so lv 0 is shown as the translated "LV" followed by 1.
		levelText.text = POLGameManager.GetTranslation ("LV") + (lv+1);
		mayHaveCharsText.text = POLGameManager.GetTranslation("MAY_HAVE_CHARS");
		mayHaveNumberText.text = POLGameManager.GetTranslation("MAY_HAVE_NUMBERS");

		Vector2 energyRange = POLGameDataCenter.GetRangeOfEnergyRewardWithTreeLV (lv);
		// Range bounds are truncated to int, so (2.7, 5.2) reads "2~5".
		energyText.text = (int)energyRange.x + "~" + (int)energyRange.y;

		Vector2 lightRange = POLGameDataCenter.GetRangeOfLightsRewardWithTreeLV (lv);
		lightText.text = (int)lightRange.x + "~" +(int)lightRange.y;

		Vector2 crystalRange = POLGameDataCenter.GetRangeOfCurrency2RewardWithTreeLV (lv);
		crystalText.text = (int)crystalRange.x + "~" +(int)crystalRange.y;
		// Hidden slots and the crystal row are never re-shown here, so calling UpdateText again
		// for another lv keeps them hidden.
		if (crystalRange.x <= 0 && crystalRange.y <= 0) {
			crystal.gameObject.SetActive (false);
		}

		Dictionary<int,int> skinRewards = POLGameDataCenter.GetSkinIndexRewardWithTreeSingleLV (lv);

		if (skinRewards.Keys.Count == 1) {
			c2Image.gameObject.SetActive (false);
			c3Image.gameObject.SetActive (false);
		} else if (skinRewards.Keys.Count == 2) {
			c3Image.gameObject.SetActive (false);
		}

		int i = 0;
		// Only the dictionary keys are used, in its enumeration order; keys past the third are
		// logged but not shown.
		foreach (var characterIndex in skinRewards.Keys ) {
			if (i == 0) {
				c1Image.sprite = POLGameDataCenter.GetCharacterStandImage (characterIndex);
			} else if (i == 1) {
				c2Image.sprite = POLGameDataCenter.GetCharacterStandImage (characterIndex);
			} else if (i == 2) {
				c3Image.sprite = POLGameDataCenter.GetCharacterStandImage (characterIndex);
			}
			print ("getiing char " + characterIndex);
			i++;
		}

	}

	// Use this for initialization
	void Start () {
		UpdateText ();
	}

	// Update is called once per frame
	void Update () {
		
	}
}
