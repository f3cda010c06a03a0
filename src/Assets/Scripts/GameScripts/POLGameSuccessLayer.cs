/*
 * Runs the level-complete screen. Start picks a light-bottle reward by tier and credits half of it
 * at once. ShowGameSuccess reports the result to the analytics SDK, then runs IEShowGameSuccess to
 * fade in the panel, animate the earned stars and pop in the buttons. WatchAds pays the other half
 * after a rewarded video. Endless challenge runs use ShowEndlessGameSuccess instead, which stores
 * the step count, reports it to Game Center and turns steps into rewards in showReward. The layer
 * pushes itself onto the joystick focus stack so a controller can pick its buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class POLGameSuccessLayer : MonoBehaviour,POLJoystickerController.JoystickerFocusReceiver {
    public Image blackBackground;
    public Transform starsRootTransform;
    public Image[] stars;
    public Button nextButton;
    public Button replayButton;
    public Button mapButton;
    public Button skillsButton;
    public Button itemButton;
    public Text levelTitle;
    public Image backgroundCircle;
	public Text completeText;
	public CanvasGroup successCanvas;
    public Text watchAdText;
    public Button watchAdButton;
    public Button recordShareButton;
    public SpriteRendererGroup[] alertMessages;
    public Text[] alertMessageText;

    public Button shareButton;
    public Button rankButton;
    public Transform light;
    public Transform energy;
    public Transform currency2;
    public Text lightNum;
    public Text energyNum;
    public Text currency2Num;
    public Text successLevelTitle;
    public Text RewardText;
    public GameObject RewardObj;

    /// <summary>
    /// Start overwrites this by tier. Above 10000 bottles no tier matches, and the serialized value
    /// is kept.
    /// </summary>
    public int reward = 10;
    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

	// Use this for initialization
    void Start () {

        // Tiers go by the current bottle count. For example, 300 bottles fails the first test and
        // matches the second, so reward becomes 50.
        if(POLGameManager.Instance.playerData.numberOfLightBottle <=100)
        {
            reward = 10;
        }
        else if (POLGameManager.Instance.playerData.numberOfLightBottle <= 500)
        {
            reward = 50;
        }
        else if (POLGameManager.Instance.playerData.numberOfLightBottle <= 1000)
        {
            reward = 80;
        }
        else if (POLGameManager.Instance.playerData.numberOfLightBottle <= 5000)
        {
            reward = 150;
        }
        else if (POLGameManager.Instance.playerData.numberOfLightBottle <= 10000)
        {
            reward = 250;
        }


        // Outside endless mode these buttons start hidden; IEShowGameSuccess later scales them in.
        if (!POLGameManager.Instance.isEndlessMode)
        {
            itemButton.gameObject.SetActive(false);
            skillsButton.gameObject.SetActive(false);
            nextButton.gameObject.SetActive(false);
            replayButton.gameObject.SetActive(false);
            mapButton.gameObject.SetActive(false);
            watchAdButton.gameObject.SetActive(false);
        }
        completeText.text = POLGameManager.GetTranslation("COMPLETE");
        var levelData = POLGameManager.Instance.GetCurrentLevel();
        // The zero-based root index splits into a one-based chapter and level. If
        // MaxNumberOfLevelsPerScene returned 10, rootIndex 23 would give chapter 3, level 4.
        int chapterNumber = levelData.rootIndex / POLGameManager.Instance.MaxNumberOfLevelsPerScene() + 1;
        int levelNoInScene = levelData.rootIndex % POLGameManager.Instance.MaxNumberOfLevelsPerScene() + 1;
         
         levelTitle.text = POLGameManager.GetTranslation("CHAPTER") + " " + chapterNumber + " " + POLGameManager.GetTranslation("LEVEL") + " " + levelNoInScene;
         if (POLGameManager.Instance.isChris) {
            levelTitle.text = POLGameManager.GetTranslation("CHRISMAS") + " " + POLGameManager.GetTranslation("LEVEL") + " " + levelNoInScene;
         }
         // A sub-level adds a suffix, such as "4-2".
         if(levelData.subIndex > 0) {
             levelTitle.text += "-" + levelData.subIndex;
         }

        if(RewardText!=null)
        {
            // Integer half of the reward, so the tiers show 5, 25, 40, 75 or 125.
            RewardText.text = (reward/2).ToString();
        }

        // Only half is credited here; WatchAds credits the other half.
        POLGameManager.Instance.playerData.numberOfLightBottle += reward / 2;


        if (POLGameManager.Instance.isEndlessMode) {
            completeText.text = POLGameManager.GetTranslation("CHALLENGE_SUCCESS");
            levelTitle.gameObject.SetActive(false);
            successLevelTitle.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Music stops before the video and resumes on any of the three listener messages handled
    /// below. Only the reward message credits bottles.
    /// </summary>
    public void WatchAds()
    {
        POLGameManager.Instance.audioManager.StopMusic();
        AggregationAdsSDK.AggregationVideoAd.Show(POLGameDataCenter.ledouAdId_GameEndRewardLights);
        AggregationAdsSDK.AggregationVideoAd.SetVideoAdListener((msg, blockid) =>
        {
            if (msg == "AggregationVideoAdCanSendReward")
            {
                POLGameManager.Instance.audioManager.ResumeMusic();

                // Hiding the button after payout keeps the reward from being claimed again from
                // this screen.
                watchAdButton.gameObject.SetActive(false);
                var desFormat = POLGameManager.GetTranslation("YOU_GET_X_LIGHTS");
                var des = string.Format(desFormat, (reward / 2));
                POLGameManager.Instance.playerData.numberOfLightBottle += (reward / 2);
                // Tells listeners the bottle count changed so coin displays can refresh.
                NotificationCenter.DefaultCenter.PostNotification(this, "CoinsNumberChanged");
                POLPopoutController.CreatePopoutAlert(POLGameManager.GetTranslation("WOW!"), des, POLPopoutController.PopoutWindowAlertType.ConfrimMessage, (ctrl, type) => { }, string.Empty);
            }
            else if (msg == "AggregationVideoAdCannotSendReward")
            {
                POLGameManager.Instance.audioManager.ResumeMusic();
            }
            else if (msg == "PlayVideoAdError")
            {
                POLGameManager.Instance.audioManager.ResumeMusic();
            }
        });
    }

    // Update is called once per frame
    void Update () {

    }
    public void ShowGameSuccess()
    {
        // Activation comes first because Unity cannot start a coroutine on an inactive object.
        this.gameObject.SetActive(true);


        POLJoystickerController.Instance.AddTransformToFocusStack(this);
        reportLevelSuccessInfo();
        StartCoroutine(IEShowGameSuccess());
        POLGameController.Instance.uiController.EndGameShown();

    }

    /// <summary>
    /// Encodes the level as rootIndex*10+subIndex; root 12, sub 3 gives 123. Star counts 1 to 3 are
    /// passed through, and any other count is reported as 5.
    /// </summary>
    public void reportLevelSuccessInfo()
    {
    int levelNumber = POLGameManager.Instance.GetCurrentLevel().rootIndex*10+POLGameManager.Instance.GetCurrentLevel().subIndex;

    int levelTime = (int)POLGameController.Instance.gameTime;

    int levelStars = POLGameController.Instance.GetCurrentStarNum();
    switch (levelStars){
        case 1:
            IdreamSkySDK.RoundFlow(levelNumber,1,0,levelTime,levelStars);
            break;
        case 2:
            IdreamSkySDK.RoundFlow(levelNumber,1,0,levelTime,levelStars);
            break;
        case 3:
            IdreamSkySDK.RoundFlow(levelNumber,1,0,levelTime,levelStars);
            break;
        default:
            IdreamSkySDK.RoundFlow(levelNumber,1,0,levelTime,5);
            
            break;

    }
    }

    /// <summary>
    /// The panel shrinks from 1.4 to 1 in 0.5 s while fading in over 0.7 s. After a 1 s wait, each
    /// star pops from 1.5 and fades in 0.4 s after the previous one. Then the reward, any unlock
    /// buttons, next, replay and the ad button appear.
    /// </summary>
    public IEnumerator IEShowGameSuccess()
	{
        recordShareButton.gameObject.SetActive(false);
		this.gameObject.SetActive(true);

        CanvasGroup canvasGroup = successCanvas;
        canvasGroup.alpha = 0;
        canvasGroup.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
        canvasGroup.transform.DOScale(1.0f, 0.5f).SetEase(DG.Tweening.Ease.InBack);
        canvasGroup.DOFade(1.0f, 0.7f);
		POLAudioManager.PlayGameEffect(POLAudioManager.Instance.effect_successPop);
		int starNum = POLGameController.Instance.GetCurrentStarNum();

		bool canUnlockSkill = false;

		bool canUnlockItem = false;

		if (POLGameController.Instance.hasNewItemGet) {
			canUnlockItem = true;
		}

		// Stars past the earned count are deactivated; the loop below still tweens them, but they
		// stay hidden.
		if (starNum == 0) {
            stars[0].gameObject.SetActive(false);
            stars[1].gameObject.SetActive(false);
            stars[2].gameObject.SetActive(false);

        } else if (starNum == 1) {
            stars[1].gameObject.SetActive(false);
            stars[2].gameObject.SetActive(false);
        } else if (starNum == 2) {
            stars[2].gameObject.SetActive(false);
        }
        //显示不满星原因 
        if(starNum < 3) {
            ShowStarNotFullAlertMessage();
        }

        // Alpha starts at zero so the DOFade in the loop has something to fade from.
        stars[0].color = new Color(1, 1, 1, 0);
        stars[1].color = new Color(1, 1, 1, 0);
        stars[2].color = new Color(1, 1, 1, 0);
        yield return new WaitForSeconds(1.0f);
		for (int stari=0; stari<3; ++stari) {
            Image star = stars[stari];
            star.transform.localScale = new Vector3(1.5f, 1.5f , 1);
            star.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBounce);
            star.DOFade(1, 0.4f);
            yield return new WaitForSeconds(0.4f);
		}
        if (RewardObj != null)
        {
            RewardObj.SetActive(true);
            RewardObj.transform.localScale = Vector3.zero;
            RewardObj.transform.DOScale(1.0f, 0.3f).SetEase(Ease.OutBack);
        }

        float delay = 0;

        // canUnlockSkill becomes true if any unowned skill is affordable. A skill with a currency2
        // price is checked against the currency2 balance; any other skill is checked against light
        // bottles.
        for(int i=0;i<POLGameManager.Instance.playerData.skills.Count;++i) {
            
            var skill = POLGameManager.Instance.playerData.skills[i];
			if (skill.currency2 > 0) {
				if (!skill.owned && skill.currency2 <= POLGameManager.Instance.playerData.currency2) {
					canUnlockSkill = true;
				}
				
			} else {
				if (!skill.owned && skill.price <= POLGameManager.Instance.playerData.numberOfLightBottle) {
					canUnlockSkill = true;
				}
			}
            
        }
        // While the level that opens the skill UI is still locked, neither unlock button is
        // offered.
        if(POLGameManager.Instance.FindLevel(new POLMapLevelInfo(POLGameDataCenter.GetLevelIndexToShowGameSkillAndOtherUI(),0)).state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.LOCKED)) {
            canUnlockSkill = false;
            canUnlockItem = false;
        }

        int lvIndexCurrent = POLGameManager.Instance.GetCurrentLevel().rootIndex;
        int lvSubIndexCurrent = POLGameManager.Instance.GetCurrentLevel().subIndex;

        // Both buttons are also held back on the first sub-level (sub 0) of the levels that
        // introduce the light tree or the skill UI.
        if(POLGameDataCenter.GetLevelIndexToShowLightTree() == lvIndexCurrent && lvSubIndexCurrent == 0)
        {
            canUnlockSkill = false;
            canUnlockItem = false;
        }
        else if(POLGameDataCenter.GetLevelIndexToShowGameSkillAndOtherUI() == lvIndexCurrent && lvSubIndexCurrent == 0)
        {
            canUnlockSkill = false;
            canUnlockItem = false;
        }
        
        // On tvOS the skill and item buttons stay hidden even when something can be unlocked.
        if(canUnlockSkill&&!POLGameManager.isRunningOnTVOS){
            skillsButton.gameObject.SetActive(true);
            skillsButton.transform.localScale = Vector3.zero;
            skillsButton.transform.DOScale(1.0f, 0.3f).SetEase(Ease.OutBack);
        }
        if (canUnlockItem && !POLGameManager.isRunningOnTVOS) {
            itemButton.gameObject.SetActive(true);
            itemButton.transform.localScale = Vector3.zero;
            itemButton.transform.DOScale(1.0f, 0.3f).SetEase(Ease.OutBack);
        }
        nextButton.gameObject.SetActive(true);
        nextButton.transform.localScale = Vector3.zero;
        nextButton.transform.DOScale(1.0f, 0.3f).SetEase(Ease.OutBack);
        replayButton.gameObject.SetActive(true);
        replayButton.transform.localScale = Vector3.zero;
        replayButton.transform.DOScale(1.0f, 0.3f).SetEase(Ease.OutBack);

        // The ad button appears only when a video is ready for that ad id, and never on tvOS.
        if (POLGameManager.isRunningOnTVOS) {
            watchAdButton.gameObject.SetActive(false);
        } else {
            if (AggregationAdsSDK.AggregationVideoAd.IsAvailable(POLGameDataCenter.ledouAdId_GameEndRewardLights))
            {
                watchAdButton.gameObject.SetActive(true);
                watchAdButton.gameObject.SetActive(true);
                watchAdButton.transform.localScale = Vector3.zero;
                watchAdButton.transform.DOScale(1.0f, 0.3f).SetEase(Ease.OutBack);
            }
            else
            {
                watchAdButton.gameObject.SetActive(false);
            }
        }
       
    }

    /// <summary>
    /// Each reason for missing stars takes the next free slot, from 0 up to 2. Slot n fades in over
    /// 0.5 s after 2 + 0.5·n seconds. Running over time and being hurt twice shows three messages,
    /// starting at 2.0, 2.5 and 3.0 s. Both arrays need as many entries as messages shown.
    /// </summary>
    public void ShowStarNotFullAlertMessage(){
        int alertNum = 0;
        float delayTime = 2.0f;
        float fadeTime = 0.5f;
        // Reaching or passing the three-star time limit counts as too slow.
        if(POLGameController.Instance.gameTime >= POLGameController.Instance.GetLimitedTimeToCompleteWith3Stars()) {
            int limitedTime = POLGameController.Instance.GetLimitedTimeToCompleteWith3Stars();
            string text = string.Format(POLGameManager.GetTranslation("ALERT_FINISH_TIME"), limitedTime);
            alertMessageText[alertNum].text = text;
            var alertMessage = alertMessages[alertNum];
            alertMessage.gameObject.SetActive(true);
            alertMessage.alpha = 0;
			DOTween.To(()=> alertMessage.alpha, x=> alertMessage.alpha = x, 1f, fadeTime).SetDelay(alertNum*0.5f + delayTime);
            alertNum ++;

        }
        // One hit adds this message; two or more hits also add the next one.
        if(POLGameController.Instance.player.hurtTimes >= 1) {
            string text = POLGameManager.GetTranslation("DAMAGED_IN_GAME");
            alertMessageText[alertNum].text = text;
            var alertMessage = alertMessages[alertNum];
            alertMessage.gameObject.SetActive(true);
            alertMessage.alpha = 0;
			DOTween.To(()=> alertMessage.alpha, x=> alertMessage.alpha = x, 1f, fadeTime).SetDelay(alertNum*0.5f + delayTime);
            alertNum ++;

        }
        if(POLGameController.Instance.player.hurtTimes > 1) {
            string text = POLGameManager.GetTranslation("DAMAGED_MORE_THAN_1_TIME");
            alertMessageText[alertNum].text = text;
            var alertMessage = alertMessages[alertNum];
            alertMessage.gameObject.SetActive(true);
            alertMessage.alpha = 0;
			DOTween.To(()=> alertMessage.alpha, x=> alertMessage.alpha = x, 1f, fadeTime).SetDelay(alertNum*0.5f + delayTime);
            alertNum ++;
        }

        
        
    }

    public void RecordShareButtonTapped(){
       

        
    }

    public void OnGameControllerFocus() {
        // GetComponentsInChildren skips inactive objects by default, so only the buttons now shown
        // can take focus. The next button starts focused.
        List<Button> buttons = new List<Button>(transform.GetComponentsInChildren<Button>());
        POLJoystickerController.Instance.FocusButtons(buttons, nextButton);
    }

    public void OnGameControllerLostFocus() {
    }

    public void ShowEndlessGameSuccess()
    {
        
        this.gameObject.SetActive(true);

        // The record-share button shows only while a recording is running.
        if(!POLGameController.Instance.isRecording){
            recordShareButton.gameObject.SetActive(false);
        }else{
            recordShareButton.gameObject.SetActive(true);
        }


        int index = POLGameManager.Instance.sceneIndex;

        successLevelTitle.text = POLGameManager.GetTranslation("CHALLENGE_MODE") + " " + (index + 1).ToString();

        //记录当前的步数，更新排行榜
        var levelData = POLGameManager.Instance.FindChallengeLevel(index);

        levelData.state = 1;

        // bestStep keeps the highest count, and lastStep always takes the latest one.
        if (POLGameController.Instance.stepOnNumberCount > levelData.bestStep)
        {
            levelData.bestStep = POLGameController.Instance.stepOnNumberCount;
        }
        levelData.lastStep = POLGameController.Instance.stepOnNumberCount;

        //向GameCenter汇报结果
        GameCenterManager.ReportScore(levelData.bestStep, POLGameDataCenter.GetLeaderboardID_EndlessMode(index), 0);
        showReward();

        //动态弹出
        Vector3 replayOrgScale = replayButton.transform.localScale;
        Vector3 shareOrgScale = shareButton.transform.localScale;
        Vector3 rankOrgScale = rankButton.transform.localScale;

        replayButton.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        shareButton.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        rankButton.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        replayButton.transform.DOScale(replayOrgScale, 1.0f);
        shareButton.transform.DOScale(shareOrgScale, 1.0f);
        rankButton.transform.DOScale(rankOrgScale, 1.0f);


    }

    /// <summary>
    /// Steps convert to lights (one per 20 steps, capped at 100), energy (one per 50, capped at 30)
    /// and currency2 (one per 200, capped at 10). Each amount is doubled both when shown and when
    /// credited. For example, 450 steps give 22, 9 and 2, so the screen shows 44, 18 and 4.
    /// </summary>
    public void showReward()
    {
        int stepNum = POLGameController.Instance.stepOnNumberCount;
        int lightsCount = stepNum / 20;
        int energyCount = stepNum / 50;
        int crossCount = stepNum / 200;

        if(lightsCount > 100)
        {
            lightsCount = 100;
         }

        if (energyCount > 30)
        {
            energyCount = 30;
        }
        if(crossCount > 10)
        {
            crossCount = 10;
        }

        // With no currency2, its icon hides and the rest shift right to re-center. For example,
        // 150 steps give 7 lights and 3 energy, so both shift 38.4. With 30 steps only a light is
        // earned, so energy hides and the light shifts 76.7.
        if (crossCount== 0)
        {
            
            currency2.gameObject.SetActive(false);
            if (energyCount == 0)
            {
                light.gameObject.transform.localPosition= new Vector3(light.gameObject.transform.localPosition.x + 76.7f, light.gameObject.transform.localPosition.y, light.gameObject.transform.localPosition.z);
                energy.gameObject.SetActive(false);
                lightNum.text = string.Empty + 2 * lightsCount;
            }
            else
            {
                light.gameObject.transform.localPosition = new Vector3(light.gameObject.transform.localPosition.x + 38.4f, light.gameObject.transform.localPosition.y, light.gameObject.transform.localPosition.z);
                energy.gameObject.transform.localPosition = new Vector3(energy.gameObject.transform.localPosition.x + 38.4f, energy.gameObject.transform.localPosition.y, energy.gameObject.transform.localPosition.z);
                lightNum.text = string.Empty + 2 * lightsCount;
                energyNum.text = string.Empty + 2 * energyCount;
            }
        }else
        {
            lightNum.text = string.Empty + 2 * lightsCount;
            energyNum.text = string.Empty + 2 * energyCount;
            currency2Num.text = string.Empty + 2 * crossCount;
        }

        POLGameManager.Instance.playerData.currency2 += crossCount * 2;
        POLGameManager.Instance.playerData.energy += energyCount * 2;
        POLGameManager.Instance.playerData.numberOfLightBottle += lightsCount * 2;

        // Waits 0.5 s before announcing the new coin counts.
        StartCoroutine(IEShowRewardResult());
    }

    public IEnumerator IEShowRewardResult()
    {
        yield return new WaitForSeconds(0.5f);
        POLGameManager.Instance.POLSendCoinsChanged();
    }

}
