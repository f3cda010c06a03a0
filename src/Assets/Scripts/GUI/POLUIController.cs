/*
 * Runs the in-level UI. Start fills the level-start title and sub-chapter labels from the current
 * level data, then runs one of two title coroutines: the full one when entering from the map, a
 * shorter one otherwise. Each coroutine ends by fading in either the game layer, which then calls
 * GameTitleEnded, or the fairy dialog layer. Pause and continue flip Time.timeScale and push or
 * pop the joystick focus stack. The end-of-level flow goes through EndGameShown to
 * showSharePopout, which picks a share popup or the crystal reward popup. Scene-changing buttons
 * set timeScale back to 1, since a scene load does not reset it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class POLUIController : MonoBehaviour
{
	public Transform gameLayer; //游戏内层

	public Transform pauseLayer; //暂停层

	public POLGameSuccessLayer gameSuccessLayer; //成功小游戏 button
	public POLGameSuccessLayer chrisGameSuccessLayer; //圣诞关成功 button

	public Transform gameFailedLayer; //失败层

	public Transform gameReviveLayer; //复活

	public Transform pauseButton;

	public Image lightBottleImageProgress; //蓝色进度条(砸罐子)


	public Text lightBottleText; //星星值的text

	public POLLifeBar lifeBar; //过关剩余时残余生命值的increment

	public Image moonButtonImage;
	public Image starButtonImage;

	public POLSceneDialog dialogLayer; //仙女对话层

	public Canvas rootCanvas; //整个canvas

	public Transform unlockSkillTransform; //解锁技能选中 button
	public Transform unlockItemTransform; //解锁道具选中 button
	public POLEnergyPanel energyPanel;
	public Transform energyNotEnoughTransform;

	public Transform levelStartLayer; //level开始层
	public Image levelStartBG; //level开始的背景
	public Text levelStartTitleText;
	public Text levelSubChapterText;
	public Text levelChapterContentText;
	public List<string> chapterWords;

	public POLShowImagePage showImagePage;

	public POLPopoutController firstTimePassPop;
	public POLPopoutController shareItemAndBossPop;

	public POLMainGameControlPage gameUIPage;
	public POLGodessBlessPopout goddessBlessPop;


	public Text gameTimeText;

	public POLPopoutIntro popIntro;

	public POLTutorInfo itemTut;
	public POLTutorInfo itemTut_short;

	public CanvasGroup tvOSTut;
	public Sprite tvosMoonButtonSprite;
	public Sprite tvosStarButtonSprite;

	public Text startButtonHint;

	private bool shareItemFlag = false;

	/// <summary>
	/// True only while IEStartGameAnimation runs; the shorter restart animation never sets it.
	/// </summary>
	public bool isPlayingGameTitleAnimation = false;

	/// <summary>
	/// When true, finishing grants one currency2 and shows firstTimePassPop. This happens at once
	/// if nothing is shared, or when the share popup is closed.
	/// </summary>
	public bool shouldRewardCrystalAfterFinish = false;

	public Text currentStepText;
	public Transform currentStepLayer;

	public Transform godlikeEffect;

	/// <summary>
	/// Index 1 is used for the level named "s4_BOSS_final" and index 0 for every other boss level,
	/// so at least two sprites are needed.
	/// </summary>
	public Sprite[] bossSkinSprites;

	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
		// On tvOS the moon and star buttons get their own sprites, an 80x80 size and 40% opacity.
		if (POLGameManager.isRunningOnTVOS)
		{
			moonButtonImage.sprite = tvosMoonButtonSprite;
			starButtonImage.sprite = tvosStarButtonSprite;

			moonButtonImage.GetComponent<RectTransform>().sizeDelta = new Vector2(80,80);
			starButtonImage.GetComponent<RectTransform>().sizeDelta = new Vector2(80,80);

			moonButtonImage.color = new Color(1f, 1f, 1f, 0.4f);
			starButtonImage.color = new Color(1f, 1f, 1f, 0.4f);
		}

		// Makes the game controls the base of the joystick focus stack; the pause layer is pushed
		// on top of it and popped off again.
		POLJoystickerController.Instance.AddTransformToFocusStack(gameUIPage);

		GameDataEditor.GDELevelData curLevelData = PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel();
		int max = PersistentSingleton<POLGameManager>.Instance.MaxNumberOfLevelsPerScene();
		// rootIndex counts across scenes: modulo gives the position inside the scene, and division
		// gives the chapter. Example with max 10, rootIndex 23 and subIndex 2: currentIndex is 3,
		// the label is "<4-2>", and the chapter is 23/10+1 = 3.
		int currentIndex = curLevelData.rootIndex % max;
		if (curLevelData.subIndex <= 0)
		{
			levelSubChapterText.text = string.Format("<{0}>", currentIndex + 1);
		}
		else
		{
			levelSubChapterText.text = string.Format("<{0}-{1}>", currentIndex + 1, curLevelData.subIndex);
		}

		// Bounds check so a level past the end of chapterWords does not index out of range.
		if (curLevelData.rootIndex < chapterWords.Count)
		{
			levelChapterContentText.text = chapterWords[curLevelData.rootIndex];
		}
		levelChapterContentText.text = string.Empty;

		int chapter = curLevelData.rootIndex / max + 1;

		levelStartTitleText.text = POLGameManager.GetTranslation("CHAPTER") + " " + chapter;

		// The endless and Christmas overrides run in this order, so if both flags are set the
		// Christmas labels win.
		if (PersistentSingleton<POLGameManager>.Instance.isEndlessMode)
		{
			levelStartTitleText.text = POLGameManager.GetTranslation("CHALLENGE_MODE");
			levelSubChapterText.text = string.Format("<{0}>", PersistentSingleton<POLGameManager>.Instance.sceneIndex + 1);
		}

		if (PersistentSingleton<POLGameManager>.Instance.isChris)
		{
			levelStartTitleText.text = POLGameManager.GetTranslation("CHRISMAS");
			// The sub-chapter number is the Christmas level index modulo 100, plus 1; for example
			// 105 shows "<6>".
			levelSubChapterText.text = string.Format("<{0}>", PersistentSingleton<POLGameManager>.Instance.enterChrisLevelIndex % 100 + 1);
		}


		// The flag is consumed here, so a later reload of this scene (for example through
		// ReplayButtonTapped) plays the shorter animation.
		if( PersistentSingleton<POLGameManager>.Instance.isOpenFromMap ){
			PersistentSingleton<POLGameManager>.Instance.isOpenFromMap = false;
			StartCoroutine(IEStartGameAnimation());
		}else{
			StartCoroutine(IEReStartGameAnimation());
		}

		
	}

	void Update()
	{
        
	}

	/// <summary>
	/// Runs once the title sequence has revealed the game layer. It starts the energy-spend
	/// animation if the manager asks for it; otherwise it may show the tvOS tutorial.
	/// </summary>
	public void GameTitleEnded()
	{
	
		if (PersistentSingleton<POLGameManager>.Instance.ShouldStartEnergyWasteAnimation())
		{
			energyPanel.gameObject.SetActive(true);
			energyPanel.StartEnergyWasteAnimation();

			// If the dialog is showing, the energy panel stays invisible and the tweens on its
			// canvas group are killed, so it cannot fade in over the dialog.
			if (dialogLayer.gameObject.activeSelf)
			{
				energyPanel.GetComponent<CanvasGroup>().alpha = 0;
				energyPanel.canvasGroup.DOKill();
			}

			energyPanel.eventFinishedAndContinue.AddListener(() => { });
		}
		else
		{
			// The static flag limits the tvOS tutorial to one showing while it stays set.
			if(POLGameManager.isRunningOnTVOS && !POLGameManager.tutOnTVOSHasShown)
			{
				POLGameManager.tutOnTVOSHasShown = true; 
				popIntro.T5ScenenShowTVOSTut(tvOSTut);
			}
		}


	}

	/// <summary>
	/// Timeline: black background, then 1s, title, 1s, sub-chapter, 2s, background hidden, 1.4s,
	/// then the reveal, about 5.4s in all. Joystick focus is stopped and in-game sound effects are
	/// muted for the whole run.
	/// </summary>
	public IEnumerator IEStartGameAnimation(){
		isPlayingGameTitleAnimation = true;
		POLJoystickerController.Instance.StopFocus();

		POLAudioManager.playingInGameEffects = false;
		levelStartLayer.gameObject.SetActive(true);
		gameLayer.gameObject.SetActive(false);
		levelStartTitleText.gameObject.SetActive(false);
		levelSubChapterText.gameObject.SetActive(false);
		levelChapterContentText.gameObject.SetActive(false);
		levelChapterContentText.gameObject.SetActive(true);
		POLAudioManager.PlayGameEffect(POLAudioManager.Instance.tapSound);
		levelStartBG.color = new Color(0f, 0f, 0f, 1f);
		yield return new WaitForSeconds(1f);
		// An active dialog is made transparent during the title and faded back in at the end.
		if (dialogLayer.gameObject.activeSelf)
		{
			dialogLayer.GetComponent<CanvasGroup>().alpha = 0f;
		}

		POLAudioManager.PlayGameEffect(POLAudioManager.Instance.tapSound);
		levelStartTitleText.gameObject.SetActive(true);
		yield return new WaitForSeconds(1f);

		POLAudioManager.PlayGameEffect(POLAudioManager.Instance.tapSound);
		levelSubChapterText.gameObject.SetActive(true);
		yield return new WaitForSeconds(2f);


		// In endless mode the background stays up until the whole start layer closes.
		if (!PersistentSingleton<POLGameManager>.Instance.isEndlessMode)
		{
			levelStartBG.gameObject.SetActive(false);
		}

		levelChapterContentText.gameObject.SetActive(false);

		yield return new WaitForSeconds(1.4f);


		POLJoystickerController.Instance.ResumeFocus();

		// GameTitleEnded is called only on the game-layer path; when the dialog is active, this
		// coroutine does not call it.
		if (!dialogLayer.gameObject.activeSelf)
		{
			gameLayer.gameObject.SetActive(true);
			gameLayer.GetComponent<CanvasGroup>().alpha = 0f;
			gameLayer.GetComponent<CanvasGroup>().DOFade(1f, 0.5f);
			levelStartLayer.gameObject.SetActive(false);

			GameTitleEnded();
		
		}
		
		else
		{
			dialogLayer.gameObject.SetActive(true);
			dialogLayer.GetComponent<CanvasGroup>().alpha = 0f;
			dialogLayer.GetComponent<CanvasGroup>().DOFade(1f, 0.5f);
			levelStartLayer.gameObject.SetActive(false);
		}

		POLAudioManager.playingInGameEffects = true;
		isPlayingGameTitleAnimation = false;
	}

	/// <summary>
	/// Shorter variant: no black background, title and sub-chapter appear together after 0.5s, and
	/// the reveal follows 0.7s later. It neither stops joystick focus nor mutes effects.
	/// </summary>
	public IEnumerator IEReStartGameAnimation(){



		levelStartLayer.gameObject.SetActive(true);
		gameLayer.gameObject.SetActive(false);
		levelStartTitleText.gameObject.SetActive(false);
		levelSubChapterText.gameObject.SetActive(false);
		levelChapterContentText.gameObject.SetActive(false);
		levelChapterContentText.gameObject.SetActive(false);

		levelStartBG.gameObject.SetActive(false);
		
		yield return new WaitForSeconds(0.5f);
		if (dialogLayer.gameObject.activeSelf)
		{
			dialogLayer.GetComponent<CanvasGroup>().alpha = 0f;
		}

		POLAudioManager.PlayGameEffect(POLAudioManager.Instance.tapSound);
		levelStartTitleText.gameObject.SetActive(true);
		levelSubChapterText.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.7f);

		if (!dialogLayer.gameObject.activeSelf)
		{
			gameLayer.gameObject.SetActive(true);
			gameLayer.GetComponent<CanvasGroup>().alpha = 0f;
			gameLayer.GetComponent<CanvasGroup>().DOFade(1f, 0.5f);
			levelStartLayer.gameObject.SetActive(false);

			GameTitleEnded();	
		}
		
		else
		{
			dialogLayer.gameObject.SetActive(true);
			dialogLayer.GetComponent<CanvasGroup>().alpha = 0f;
			dialogLayer.GetComponent<CanvasGroup>().DOFade(1f, 0.5f);
			levelStartLayer.gameObject.SetActive(false);
		}
		
	}

	public void EndGameShown()
	{
		showSharePopout();
	}

	/// <summary>
	/// Sharing is considered only in spring mode. A pending new item takes priority; otherwise a
	/// level whose file name contains "BOSS" is shared. With nothing to share the crystal reward is
	/// given at once; otherwise it waits for CloseShareItemAndBossButtonTapped.
	/// </summary>
	public void showSharePopout()
	{
		bool willShare = false;

		if(PersistentSingleton<POLGameManager>.Instance.isSpring)
		{
			if(PersistentSingleton<POLGameManager>.Instance.willShareNewItem)
			{
				// The flag is cleared before the search, so it is used up even when no item
				// matches, and that call then skips the boss check.
				PersistentSingleton<POLGameManager>.Instance.willShareNewItem =false;
				for (int i = 0; i < PersistentSingleton<POLGameManager>.Instance.playerData.items.Count; i++)
				{
					GameDataEditor.GDEItemData newItem = PersistentSingleton<POLGameManager>.Instance.playerData.items[i];

					// Only the first 30 items can match, and the match index i also picks the
					// sprite from itemImages, so the two lists are read by the same index.
					if (newItem.owned
					    && i < 30 && newItem.name == PersistentSingleton<POLGameManager>.Instance.shareItemName)
					{

						willShare = true;
						shareItemFlag = true;
						shareItemAndBossPop.titleText.text = POLGameManager.GetTranslation("SHARE_ITEM");
						shareItemAndBossPop.shareItem.sprite = shareItemAndBossPop.GetComponent<POLItemPageController>().itemImages[i];
						shareItemAndBossPop.shareItem.transform.localScale = new Vector3(0.5f,0.5f,1f);

						break;
					}
				}
			}else{

				GameDataEditor.GDELevelData curLevel = PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel();

				string curLevelName = PersistentSingleton<POLGameManager>.Instance.GetLevelFileName(curLevel.rootIndex,curLevel.subIndex);
				if(curLevelName.Contains("BOSS"))
				{
					willShare = true;
					shareItemFlag = false;
					shareItemAndBossPop.shareItem.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
					shareItemAndBossPop.titleText.text = POLGameManager.GetTranslation("SHARE_BOSS");
					if(curLevelName =="s4_BOSS_final")
					{
						shareItemAndBossPop.shareItem.sprite = bossSkinSprites[1];
					}else{
						shareItemAndBossPop.shareItem.sprite = bossSkinSprites[0];
					}
					
				}
			}
		}

		if (!willShare)
		{
			if (shouldRewardCrystalAfterFinish)
			{
				firstTimePassPop.gameObject.SetActive(true);
				firstTimePassPop._isDoingAction = false;
				firstTimePassPop.Show();
				
				// The currency is added now; the "CoinsNumberChanged" notice follows 0.5s later
				// through IEShowEndReward.
				PersistentSingleton<POLGameManager>.Instance.playerData.currency2 += 1;

				StartCoroutine(IEShowEndReward());
			}
		}
		else
		{
			shareItemAndBossPop.gameObject.SetActive(true);
			shareItemAndBossPop._isDoingAction = false;
			shareItemAndBossPop.Show();
		}
	}
	
	/// <summary>
	/// WaitForSeconds runs on scaled time, so this notice is held back for as long as timeScale is
	/// 0.
	/// </summary>
	public IEnumerator IEShowEndReward()
	{
		yield return new WaitForSeconds(0.5f);
		NotificationCenter.DefaultCenter.PostNotification(this, "CoinsNumberChanged");
	}
	
	public void PauseButtonTapped()
	{
		POLJoystickerController.Instance.AddTransformToFocusStack(pauseLayer.GetComponent<POLPauseLayer>());
		pauseLayer.gameObject.SetActive(true);
		// Freezing timeScale stops the scaled-time coroutines and tweens in this class until
		// ContinueButtonTapped sets it back to 1.
		Time.timeScale = 0f;

	}

	/// <summary>
	/// Acts only when not already paused. The pause button rotates 90 degrees with a tween set to
	/// ignore timeScale, which is already 0. After 0.3s of real time, the status scene loads
	/// additively on top of this one.
	/// </summary>
	public IEnumerator IEStartPauseMenu()
	{
		if (Time.timeScale != 0f)
		{
			Time.timeScale = 0f;
			pauseButton.transform.DORotate(new Vector3(0, 0, -90f), 0.3f, RotateMode.FastBeyond360)
				.SetRelative()
				.SetUpdate(UpdateType.Normal, true);
			
			yield return CoroutineUtil.WaitForRealSeconds(.3f);
			
			SceneManager.LoadScene("POLStatus", LoadSceneMode.Additive);
		}
	}

	public void ContinueButtonTapped()
	{
		POLJoystickerController.Instance.PopFocusStack();
		pauseLayer.gameObject.SetActive(false);
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Cross-fades over 1s. The game layer stops taking input at once and is deactivated only when
	/// its fade-out completes; HideDialogLayer is the mirror image.
	/// </summary>
	public void ShowDialogLayer(){

		dialogLayer.gameObject.SetActive(true);
		dialogLayer.gameObject.GetComponent<CanvasGroup>().alpha = 0;
		dialogLayer.gameObject.GetComponent<CanvasGroup>().interactable = true;
		dialogLayer.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
		dialogLayer.gameObject.GetComponent<CanvasGroup>().DOFade(1f, 1f);

		gameLayer.gameObject.GetComponent<CanvasGroup>().interactable = false;
		gameLayer.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
		gameLayer.gameObject.GetComponent<CanvasGroup>().DOFade(0f, 1f).OnComplete(delegate {
			gameLayer.gameObject.SetActive(false);		
		});
	}

	public void HideDialogLayer(){
		gameLayer.gameObject.SetActive(true);
		gameLayer.gameObject.GetComponent<CanvasGroup>().alpha = 0;
		gameLayer.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
		gameLayer.gameObject.GetComponent<CanvasGroup>().interactable = true;
		gameLayer.gameObject.GetComponent<CanvasGroup>().DOFade(1f, 1f);

		dialogLayer.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
		dialogLayer.gameObject.GetComponent<CanvasGroup>().interactable = false;
		dialogLayer.gameObject.GetComponent<CanvasGroup>().DOFade(0f, 1f).OnComplete(delegate {
			dialogLayer.gameObject.SetActive(false);		
		});
	}

	public void NextLevelButtonTapped()
	{
		POLLoadingSceneController.LoadScene("POLMap");
	}

	public void MapButtonTapped()
	{
		Time.timeScale = 1f;
		POLLoadingSceneController.LoadScene("POLMap");
	}

	public void ReplayButtonTapped()
	{
		// Replaying while time is frozen, as from the pause layer where timeScale is 0, resets
		// continueLosingTimes; replaying at normal speed keeps it.
		if (Time.timeScale < 0.5f)
		{
			PersistentSingleton<POLGameManager>.Instance.continueLosingTimes = 0;
		}
		Time.timeScale = 1f;
		// Endless mode reloads scene "t6" and normal mode reloads "t5".
		if (PersistentSingleton<POLGameManager>.Instance.isEndlessMode)
		{
			POLLoadingSceneController.LoadScene("t6");
		}
		else
		{
			POLLoadingSceneController.LoadScene("t5");
		}
	}

	public void ShareButtonTapped(){
	}

	public void ShareItemAndBossButtonTapped()
	{
	}

	/// <summary>
	/// Copies the full screen into a new RGB24 texture without mipmaps; ReadPixels reads the active
	/// render target, and Apply uploads the pixels. The caller owns the returned texture.
	/// </summary>
	public Texture2D CaptureScreen()
	{
		Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply();
		return texture;
	}

	/// <summary>
	/// Same reward path as the no-share branch of showSharePopout, run once the share popup is
	/// dismissed.
	/// </summary>
	public void CloseShareItemAndBossButtonTapped() {
		if (shouldRewardCrystalAfterFinish)
		{
			firstTimePassPop.gameObject.SetActive(true);
			firstTimePassPop._isDoingAction = false;
			firstTimePassPop.Show();

			PersistentSingleton<POLGameManager>.Instance.playerData.currency2 += 1;

			StartCoroutine(IEShowEndReward());
		}
	}

	public void RankButtonTapped()
	{
	}

	public void AttackButtonTapped()
	{
		POLGameController.Instance.AttackButtonTapped();
	}

	public Vector2 ScreenSize()
	{
		// Returns the root canvas size in canvas units, which can differ from the screen size in
		// pixels.
		return rootCanvas.GetComponent<RectTransform>().rect.size;
	}
	
	public void UnlockSkillNow()
	{
		Time.timeScale = 1f;
		// The map scene reads gotoUIPageName to know which page to open after loading.
		PersistentSingleton<POLGameManager>.Instance.gotoUIPageName = "skill";
		POLLoadingSceneController.LoadScene("POLMap");
	}

	public void UnlockItemNow()
	{
		Time.timeScale = 1f;
		PersistentSingleton<POLGameManager>.Instance.gotoUIPageName = "item";
		POLLoadingSceneController.LoadScene("POLMap");
	}

	public void StopGodlikeMode()
	{
		StartCoroutine(IEStopGodlikeMode());
	}

	/// <summary>
	/// After 4s of scaled time this clears DEBUG_GODLIKE, then stops and hides the effect through
	/// the game controller's UI controller.
	/// </summary>
	public IEnumerator IEStopGodlikeMode()
	{
		yield return new WaitForSeconds(4f);
		PersistentSingleton<POLGameManager>.Instance.DEBUG_GODLIKE = false;
		POLGameController.Instance.uiController.godlikeEffect.gameObject.GetComponent<ParticleSystem>().Stop();
		POLGameController.Instance.uiController.godlikeEffect.gameObject.SetActive(false);
	}

	public void HintBecauseTapWrongAtStart()
	{
		// Skips the call while a hint is visible, so taps cannot stack. The hint fades in over
		// 0.3s; the second tween waits 1s before fading it out over 0.3s, then deactivates it.
		if (!startButtonHint.gameObject.activeSelf)
		{
			startButtonHint.gameObject.SetActive(true);
			startButtonHint.color = (new Color(1f,1f,1f,0f));
			startButtonHint.DOFade(1f,0.3f);
			startButtonHint.DOFade(0f, 0.3f).SetDelay(1f).OnComplete(delegate
			{
				startButtonHint.gameObject.SetActive(false);
			});
		}
		
	}
	public void Debug_AutoRunAndStop()
	{
		// All 30 star-button taps happen within this one call, in the same frame.
		for (int i = 0; i < 30; i++)
		{
			POLGameController.Instance.StarButtonTapped();
		}
	}
}
