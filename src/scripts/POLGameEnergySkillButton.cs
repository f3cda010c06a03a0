/*
 * Lets the player spend light bottles on a capped number of in-game boosts of one type: extra HP,
 * all-star steps or danger removal. Start loads the prices for the type, then checks owned upgrade
 * skills on POLGameManager to raise the cap, discount prices or lock the button. Each tap charges
 * the price for the current purchase count, posts a notification, applies the effect through
 * POLGameController and refreshes the labels.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class POLGameEnergySkillButton : MonoBehaviour
{
    public Text titleLabel;
    public Text costLabel;
    public Text numLabel;
    public Image skillImage;

    /// <summary>
    /// Only "HP", "STARS" and "REMOVE" get type-specific setup; any other value keeps the fallback
    /// prices, no title and a cap of 1.
    /// </summary>
    public string type = "HP";

    public int currentValue;// added numbers
    public int maxValue = 1;

    /// <summary>
    /// Default prices that Start replaces; index i is the price of purchase i+1.
    /// </summary>
    public List<int> requireCoins = new List<int>
    {
        10,20,30
    };

    public int costingMoney;

    // lock image
    public Image lockImage;

    // Use this for initialization
    void Start ()   
    {
        requireCoins = POLGameDataCenter.GetSkillPrices(type);

        if (type == "HP")
        {
            titleLabel.text = "HP+1";

            // With HP2 the cap rises to 3, otherwise with HP1 it rises to 2; with neither it stays
            // 1.
            if (PersistentSingleton<POLGameManager>.Instance.GetSkill("HP2").owned)
            {
                maxValue = 3;
            }
            else if (PersistentSingleton<POLGameManager>.Instance.GetSkill("HP1").owned)
            {
                maxValue = 2;
            }

            if (PersistentSingleton<POLGameManager>.Instance.GetSkill("HP3").owned)
            {
                // The HP3 and HP5 discounts stack on the first price, so owning both turns
                // {10,20,40} into {8,19,39}.
                requireCoins[0] = requireCoins[0] - 1;
            }

            if (PersistentSingleton<POLGameManager>.Instance.GetSkill("HP5").owned)
            {
                requireCoins[0] = requireCoins[0] - 1;
                requireCoins[1] = requireCoins[1] - 1;
                requireCoins[2] = requireCoins[2] - 1;
            }


        }
        else if (type == "STARS")
        {
            titleLabel.text = POLGameManager.GetTranslation("ALL STARS");
            // Without HP4 the button is locked, and LockSkill sets the cap to 0 so taps never
            // charge.
            if (!PersistentSingleton<POLGameManager>.Instance.GetSkill("HP4").owned)
            {
                titleLabel.text = string.Empty;
                LockSkill();
            }
        }
        else if (type == "REMOVE")
        {
            titleLabel.text = POLGameManager.GetTranslation("REMOVE 1 DANGER");
            if (!PersistentSingleton<POLGameManager>.Instance.GetSkill("TIME1").owned)
            {
                titleLabel.text = string.Empty;
                LockSkill();
            }

            if (PersistentSingleton<POLGameManager>.Instance.GetSkill("TIME5").owned)
            {
                maxValue = 3;
            }
            else if (PersistentSingleton<POLGameManager>.Instance.GetSkill("TIME3").owned)
            {
                maxValue = 2;
            }
        } 

        UpdateButton();
    }

    // Update is called once per frame
    void Update ()
    {

    }

    public void LockSkill()
    {
        this.GetComponent<Button>().interactable = false;
        lockImage.gameObject.SetActive(true);
        numLabel.text = string.Empty;
        maxValue = 0;
        costLabel.transform.parent.gameObject.SetActive(false);
    }

    public void ButtonTapped()
    {
        if (currentValue < maxValue)
        {
            POLAudioManager.PlayGameEffect(POLAudioManager.Instance.effect_selectSkill);
            // The price index is the number already bought, so the first tap pays requireCoins[0];
            // the cap must not exceed the list length, or this index runs past the end.
            int currentNeed = requireCoins[currentValue];
            if (PersistentSingleton<POLGameManager>.Instance.playerData.numberOfLightBottle >= currentNeed)
            {
                currentValue++;
                PersistentSingleton<POLGameManager>.Instance.playerData.numberOfLightBottle -= currentNeed;
                costingMoney += currentNeed;
                NotificationCenter.DefaultCenter.PostNotification(this, "CoinsNumberChanged");


                // player hp effect
                if (type == "HP")
                {
                    // currentValue is already incremented here, so HP resets to 60 after the first
                    // purchase and 90 after the second.
                    POLGameController.Instance.player.ResetHPTo(30 + currentValue * 30);
                }
                else if (type == "STARS")
                {
                    POLGameController.Instance.road.ChangeAllStepsToStar();
                }
                else if (type == "REMOVE")
                {
                    POLGameController.Instance.RemoveDangers(1);
                }

                Vector3 toPosition = POLGameController.Instance.player.bottomCollide.transform.position;
                toPosition.y = toPosition.y - 1.0f;
                POLGameObjectPool.Instance.Instantiate(POLGameController.Instance.uiController.energyPanel.playerAddEffectPrefab, toPosition, Quaternion.identity);
            }
            else
            {
                // With too few bottles nothing is charged, and the light-currency alert is shown
                // instead.
                PersistentSingleton<POLGameManager>.Instance.POLCurrencyNotEnoughAlert(POLGameDataCenter.POLCurrencyType.POLCurrencyType_Light, true);
            }
            UpdateButton();
        }

        // This also holds for a locked button, whose maxValue is 0, so the cost container stays
        // hidden.
        if (currentValue == maxValue)
        {
            costLabel.transform.parent.gameObject.SetActive(false);
        }

    }

    public void UpdateButton()
    {
        // After the last purchase the index equals the list length, so the cost text keeps the
        // previous price.
        if (currentValue < requireCoins.Count)
        {
            costLabel.text = string.Empty+requireCoins[currentValue];
        }


        if (maxValue > 0)
        {
            numLabel.text = string.Empty+currentValue +"/"+ maxValue;
        }
    }
}
