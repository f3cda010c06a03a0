/*
 * Runs the world-map screen. Start registers for coin and energy notifications, works out the
 * scene from the current level, and starts a coroutine that loads that scene's map prefab and
 * background images. Before the coroutine's first yield it rebuilds the map in a fixed order:
 * SetupMap, PreUnlockAllNewLevels, RefreshLockingStatus, RefreshMapButtonsStatus, SetupGift,
 * SetupEndlessButton. Level progress is kept as state strings in POLGameManager's shared player
 * data, where pending levels become finished, later levels unlock, and gifts and unlock animations
 * follow. Side pages fade in and are pushed onto the joystick focus stack, and
 * BackToMapButtonTapped pops them.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Implements the joystick focus receiver so this controller can be pushed onto
/// POLJoystickerController's focus stack at the end of IEChangeMapToSceneIndex and supply the
/// focusable map buttons through OnGameControllerFocus.
/// </summary>
public class POLMapUIController : MonoBehaviour, POLJoystickerController.JoystickerFocusReceiver
{

	/// <summary>
	/// The map prefab currently shown. Each scene change destroys the old instance and assigns the
	/// new one, and every button lookup searches this hierarchy.
	/// </summary>
	public POLMap map;
	public ScrollRect scrollRect;

	/// <summary>
	/// Rebuilt by SetupMap from the road data. A button that sits on several roads is added once.
	/// RefreshMapButtonsStatus walks this list.
	/// </summary>
	public List<POLMapButton> mapButtons = new List<POLMapButton>();

	public Button enterButton;
	public Transform infoPanel;

	public Text notEnteredText;
	public Text enteredText;

	public Text titleText;

	public Transform playerSprite;

	public Transform buttonLevelFinishEffectPrefab;

	public Button closeButton;
	/// <summary>
	/// The level that EnterLevel opens. Start sets it from the manager's current level, GoToButton
	/// sets it on selection, and IEIntroToNextScene2 sets it to the first level of a newly unlocked
	/// scene.
	/// </summary>
	public POLMapLevelInfo currentSelectedLevel;

	/// <summary>
	/// Assigned in Awake, so the most recently awakened controller is the one reached through it.
	/// SetupEndlessButton calls through this field.
	/// </summary>
	public static POLMapUIController Instance;
	/// <summary>
	/// When true, EnterLevel asks for confirmation before switching levels instead of loading
	/// straight away.
	/// </summary>
	public bool isOpenedByStatus;

	public Transform linePrefab;
	public Transform mapIndicatorArrow;
	public Transform mapLines;

	public Transform skillPage;
	public Transform settingsPage;
	public Transform characterPage;
	public Transform itemPage;
	public Transform storePage;

	/// <summary>
	/// The page most recently opened by SetCurrentPageWithAnimation. BackToMapButtonTapped fades it
	/// out, and Update checks whether it is still active before Escape returns home.
	/// </summary>
	public Transform currentOpeningPage;


	public Sprite emptyStarImage;
	public Sprite fullStarImage;

	/// <summary>
	/// The button under the player marker. A second tap on this same button enters the level (see
	/// GoToButton).
	/// </summary>
	POLMapButton selectedButton;

	public Canvas canvas;

	public Transform selectMapLayer;

	/// <summary>
	/// The two halves of a normal scene's background. Their textures are loaded at runtime and
	/// destroyed whenever they are replaced and in OnDestroy.
	/// </summary>
	public Image mapImage1;
	public Image mapImage2;

	/// <summary>
	/// Background used when the manager's isChris flag is set. Its texture is destroyed when a
	/// normal scene loads and in OnDestroy.
	/// </summary>
	public Image chrisMapImage;

	public Text starText;
	public Text energyText;
	public Text lightText;

	/// <summary>
	/// Holds the POLUICloudBox. It is hidden while the store, item or skill page is open, shown
	/// again by BackToMapButtonTapped, and shifted by ScrollViewPositionChanged.
	/// </summary>
	public Transform cloudTransfrom;

	public Button dailyRewardButton;
	public Text mapTitle;

	public Image itemButtonNewIcon;
	public Image skillButtonNewIcon;
	public Image shopButtonNewIcon;
	public Image treeButtonNewIcon;
	public Image characterButtonNewIcon;

	public Button mapSelectButton;
	public Button lifeTreeButton;

	public Transform infosPanel;
	public Button characterButton;
	public Button settingsButton;
	public Button shopButton;
	public Button itemsButton;
	public Button skillButton;

	public Button homeButton;
	public Button chrisBackToNormalButton;
	public Button chrisEntryButton;
	public Button chrisBannerButton;
	public Button endlessmodeButton;

	public GameObject communityButton;

	public Transform mapRootTransform;

	public Sprite currency2Sprite;

	public POLPopoutController giftPopout;
	public POLPopoutIntro introPanel;

	public POLTutorInfo tutSettings;
	public POLTutorInfo tutSettings_no_endless;
	public POLTutorInfo tutSettings_no_endless_no_christmas;
	public POLTutorInfo tutTree;

	public POLJoystickerController joystickerController;

	/// <summary>
	/// Index 1 is the sprite for an available, unopened gift and index 2 the sprite for an opened
	/// one. chrisGiftStatuSprites follows the same layout in isChris mode.
	/// </summary>
	public Sprite[] giftStatuSprites;
	/// <summary>
	/// SetupEndlessButton uses index 0 while the challenge is unavailable, index 1 for challenge
	/// state 0 (including state -1 promoted to 0), and index 2 for challenge state 1.
	/// </summary>
	public Sprite[] endlessButtonStatusSprites;

	/// <summary>
	/// Written only by SetupEndlessButton. EndlessButtonTapped starts the mode when it is set and
	/// shows a locked message otherwise.
	/// </summary>
	bool endlessmodeEnabled;


	/// <summary>
	/// Starts far below any normal energy value so the first EnergyTimeChanged writes the label.
	/// After that the text is rewritten only when the energy value differs from the last one shown.
	/// </summary>
	int lastEnergyNum = -1000;

	/// <summary>
	/// Set by PreUnlockAllNewLevels to the last map button whose level moved from pending to
	/// finished. Start plays ShowUnlockingAnimations on it when it is set.
	/// </summary>
	Transform buttonWaitingToBeFinished;

	/// <summary>
	/// Set by PreUnlockAllNewLevels. Start uses it to offer the chapter transition and to skip the
	/// star-based unlock checks.
	/// </summary>
	bool willIntroToNextScene;
	/// <summary>
	/// Holds a pending chapter or ending popup. While it is non-null, IEChangeMapToSceneIndex does
	/// not push this controller onto the focus stack. IEIntroToNextScene clears it.
	/// </summary>
	public Transform introToNextScenePop;

	public Transform subscribedUserIcon;

	public List<Button> DEBUG_Buttons;


	public Sprite emptySprite;

	public Sprite[] chrisGiftStatuSprites;

	public EventSystem mEventSystem;
	public Transform mask;

	/// <summary>
	/// Set by EnterLevel so the home, tree, endless and other navigation buttons ignore taps during
	/// the load. Only a cancelled or closed confirmation popup resets it.
	/// </summary>
	bool isEnteringLevel;

	/// <summary>
	/// Stays -1 until the first map loads, which sends the first IEChangeMapToSceneIndex call into
	/// its loading branch. It is set to 9 in isChris mode.
	/// </summary>
	public int currentSceneIndex = -1;

	void Awake()
	{
		Instance = this;

		// Debug buttons follow the manager's flag, shown or hidden together.
		if (PersistentSingleton<POLGameManager>.Instance.DEBUG_showDebugButtons)
		{
			foreach (Button g in DEBUG_Buttons)
			{
				g.gameObject.SetActive(true);
			}
		}
		else
		{
			foreach (Button g in DEBUG_Buttons)
			{
				g.gameObject.SetActive(false);
			}
		}


		// Limits Unity's input to a single touch so several fingers cannot trigger map buttons at
		// once.
		Input.multiTouchEnabled = false;
	}
		
	/// <summary>
	/// Hides the main navigation buttons while the level after the one returned by
	/// GetLevelIndexToShowGameSkillAndOtherUI is still locked. Nothing in this method shows them
	/// again. It ends by repositioning the endless button.
	/// </summary>
	public void RefreshUIHideState()
	{
		GameDataEditor.GDELevelData levelData = PersistentSingleton<POLGameManager>.Instance.FindLevel(new POLMapLevelInfo(POLGameDataCenter.GetLevelIndexToShowGameSkillAndOtherUI() + 1, 0));
		if (levelData.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.LOCKED))
		{
			characterButton.gameObject.SetActive(false);

			mapSelectButton.gameObject.SetActive(false);
			infosPanel.gameObject.SetActive(false);
			settingsButton.gameObject.SetActive(false);
			shopButton.gameObject.SetActive(false);
			itemsButton.gameObject.SetActive(false);
			skillButton.gameObject.SetActive(false);
			endlessmodeButton.gameObject.SetActive(false);
            
		}
		RefreshEndlessButtonState();
	}

	/// <summary>
	/// Places the endless button at a fixed anchored position for scenes 0 to 3. Any other index,
	/// such as 9 or -1, leaves x and y at 0.
	/// </summary>
	public void RefreshEndlessButtonState()
	{
		float x = 0;
		float y = 0;
		if (currentSceneIndex == 0)
		{
			x = -50;
			y = -36.56F;
		}
		else
		if (currentSceneIndex == 1)
		{
			x = -75.7F;
			y = 42.1F;
		}
		else
		if (currentSceneIndex == 2)
		{
			x = 14.1F;
			y = -23.26F;
		}
		else
		if (currentSceneIndex == 3)
		{
			x = 108.78F;
			y = 38.8F;
		}

		// The Vector3 converts to the Vector2 anchoredPosition, so the z value taken from
		// localPosition is dropped.
		endlessmodeButton.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(x, y, endlessmodeButton.transform.localPosition.z);
	}

	/// <summary>
	/// Shows at most one tutorial per call. The settings tutorial comes first, once the skill-UI
	/// level is finished; otherwise the tree tutorial comes once the light-tree level is finished.
	/// The PlayerPrefs flag is written before StartTut, so a tutorial is not offered again even if
	/// it is left part-way.
	/// </summary>
	public void CheckIfShouldShowTut()
	{


		if (PersistentSingleton<POLGameManager>.Instance.DEBUG_SKIP_TUT)
		{
			return;
		}

		bool showedTut = false;
		GameDataEditor.GDELevelData skillUILevelData = PersistentSingleton<POLGameManager>.Instance.FindLevel(new POLMapLevelInfo(POLGameDataCenter.GetLevelIndexToShowGameSkillAndOtherUI(), 0));
		if (skillUILevelData.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.FINISHED))
		{
			
			string tutShownKey = "showSettingsUIStr";
			if (PlayerPrefs.GetInt(tutShownKey, 0) == 0)
			{
				PlayerPrefs.SetInt(tutShownKey, 1);
				// Chooses the settings tutorial variant. Without the flagged content it uses the
				// shortest variant, with DEBUG_OPEN_ENDLESS_MODE the full one, and otherwise the
				// one without the endless step.
				if (!POLGameManager.isChristmasContentAvailable)
				{
					introPanel.StartTut(tutSettings_no_endless_no_christmas);
				} else if (PersistentSingleton<POLGameManager>.Instance.DEBUG_OPEN_ENDLESS_MODE)
				{
					introPanel.StartTut(tutSettings);
				}
				else
				{
					introPanel.StartTut(tutSettings_no_endless);
				}
				showedTut = true;
			}
		}

		// The tree tutorial is considered only when the settings tutorial did not start in this
		// call, so the two never stack.
		if (!showedTut)
		{
			GameDataEditor.GDELevelData treeLevelData = PersistentSingleton<POLGameManager>.Instance.FindLevel(new POLMapLevelInfo(POLGameDataCenter.GetLevelIndexToShowLightTree(), 0));
			if (treeLevelData.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.FINISHED))
			{
				string tutShownKey = "showTreeUIStr";
				if (PlayerPrefs.GetInt(tutShownKey, 0) == 0)
				{
					PlayerPrefs.SetInt(tutShownKey, 1);
					introPanel.StartTut(tutTree);
					showedTut = true;
				}
			}
		}

	}

	void OnEnable()
	{

	}

	/// <summary>
	/// The background textures are created at runtime from loaded image data, so this controller
	/// destroys them itself when it goes away.
	/// </summary>
	void OnDestroy()
	{
		if (mapImage1.sprite != null && mapImage1.sprite.texture != null)
		{
			Destroy(mapImage1.sprite.texture);
		}

		if (mapImage2.sprite != null && mapImage2.sprite.texture != null)
		{
			Destroy(mapImage2.sprite.texture);
		}

		if (chrisMapImage.sprite != null && chrisMapImage.sprite.texture != null)
		{

			Destroy(chrisMapImage.sprite.texture);
		}
	}
	public void OpenLifeTree()
	{
		// Ignored while a level is loading, or when the event system has some other object
		// selected. The name check lets the tap through when the tree button itself is the
		// selected object. The home, endless and other navigation handlers use the same guard.
		if (isEnteringLevel || (mEventSystem.currentSelectedGameObject != null && mEventSystem.currentSelectedGameObject.name != "TreeButton"))
		{
			return;
		}
		POLLoadingSceneController.LoadScene("POLTree");
	}

	/// <summary>
	/// Grants the pending daily light reward once. The message is formatted before lightToReward is
	/// cleared, and the cleared value keeps Start from showing the reward button again.
	/// </summary>
	public void OpenReward()
	{
		dailyRewardButton.gameObject.SetActive(false);
		string str = string.Format(POLGameManager.GetTranslation("YOU_GET_X_LIGHTS"), PersistentSingleton<POLGameManager>.Instance.lightToReward);
		PersistentSingleton<POLGameManager>.Instance.playerData.numberOfLightBottle += PersistentSingleton<POLGameManager>.Instance.lightToReward;
		// Posting this notification makes observers such as CoinsNumberChanged refresh the light
		// label.
		NotificationCenter.DefaultCenter.PostNotification(this, "CoinsNumberChanged");
		POLPopoutController.CreatePopoutAlert(POLGameManager.GetTranslation("WOW!"), str, POLPopoutController.PopoutWindowAlertType.ConfrimMessage, (a, b) =>
			{
			}, string.Empty);
		PersistentSingleton<POLGameManager>.Instance.lightToReward = 0;
	}

	/// <summary>
	/// Opens a regular map gift, or passes to openChrisGift in isChris mode. Every gift entry for
	/// the button's root index is marked opened (state 1), the reward amounts come from the gift
	/// button, and the popup shows them.
	/// </summary>
	public void OpenGift(POLGiftButton button)
	{
		if (PersistentSingleton<POLGameManager>.Instance.isChris)
		{
			openChrisGift(button);
			return;
		}
		for (int i = 0; i < PersistentSingleton<POLGameManager>.Instance.playerData.gifts.Count; i++)
		{
			if (PersistentSingleton<POLGameManager>.Instance.playerData.gifts[i].levelIndex == button.rootIndex)
			{
				PersistentSingleton<POLGameManager>.Instance.playerData.gifts[i].state = 1;
			}
		}

		button.gameObject.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
		button.RefreshState();
		// The level button's gift image switches to the opened sprite, and its Button is disabled
		// so the same gift cannot be opened twice. Its idle tween is paused as well.
		Image img = GetLevelButtonByRootIndex(button.rootIndex).gift.GetComponent<Image>();
		img.sprite = giftStatuSprites[2];
		img.GetComponent<Button>().enabled = false;

		GetLevelButtonByRootIndex(button.rootIndex).gift.GetComponent<DOTweenAnimation>().DOPause();

		int money = button.concurencyNum;
		int energy = button.energyNum;
		print(" currency2 energy :" + money + ", " + energy);
		giftPopout = POLPopoutController.CreatePopoutAlertByFile(POLGameManager.GetTranslation(string.Empty), POLGameManager.GetTranslation("YOU GET REWARDLIST"),
			POLPopoutController.PopoutWindowAlertType.ConfrimMessage, (c, type) =>
			{
			}, "GUI/giftPopoutConfirm");

		if (giftPopout._lightMsg_1 != null)
		{
			giftPopout._lightMsg_1.text = POLGameManager.GetTranslation("GIFT_LIGHT_MUTIPLY_1");
		}
		if (giftPopout._lightMsg_2 != null)
		{
			giftPopout._lightMsg_2.text = string.Format(POLGameManager.GetTranslation("GIFT_LIGHT_MULTIPLY_2"), button.rewardScalor);
		}

		POLRewardPopControl control = giftPopout.GetComponent<POLRewardPopControl>();
		control.noChar_currency2Text.text = money + string.Empty;
		control.noChar_energyText.text = energy + string.Empty;
		control.noCharTransform.gameObject.SetActive(true);
		control.charTransform.gameObject.SetActive(false);
		PersistentSingleton<POLGameManager>.Instance.playerData.currency2 += money;
		PersistentSingleton<POLGameManager>.Instance.playerData.energy += energy;
		// The light count is multiplied rather than added to: floor(rewardScalor × bottles) + 1.
		// For example, a scalor of 1.5 with 20 bottles gives 31.
		PersistentSingleton<POLGameManager>.Instance.playerData.numberOfLightBottle = Mathf.FloorToInt(button.rewardScalor * PersistentSingleton<POLGameManager>.Instance.playerData.numberOfLightBottle) + 1;

		// The coin and energy broadcasts come after a short delay so the popup is on screen first.
		StartCoroutine(IEShowRewardResult());
	}

	/// <summary>
	/// Opens a gift in isChris mode. Instead of resources it grants a character skin chosen by the
	/// gift's root index, marks the skin owned, saves the skins and makes it the selected skin.
	/// </summary>
	public void openChrisGift(POLGiftButton button)
	{
		for (int i = 0; i < PersistentSingleton<POLGameManager>.Instance.playerData.gifts.Count; i++)
		{
			if (PersistentSingleton<POLGameManager>.Instance.playerData.gifts[i].levelIndex == button.rootIndex)
			{
				PersistentSingleton<POLGameManager>.Instance.playerData.gifts[i].state = 1;
			}
		}

		button.gameObject.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
		button.RefreshState();

		Image img = GetLevelButtonByRootIndex(button.rootIndex).gift.GetComponent<Image>();
		img.sprite = chrisGiftStatuSprites[2];
		img.GetComponent<Button>().enabled = false;

		GetLevelButtonByRootIndex(button.rootIndex).gift.GetComponent<DOTweenAnimation>().DOPause();


		GameDataEditor.GDECharacterSkinData rewardSkin = null;
		List<GameDataEditor.GDECharacterSkinData> characterList = new List<GameDataEditor.GDECharacterSkinData>(PersistentSingleton<POLGameManager>.Instance.playerData.skins);

		int rewardSkinIndex = -1;
		// Root indices 904, 909 and 914 map to skin positions 26, 27 and 25. Any other root index
		// leaves -1, which matches no position in the loop below.
		if (button.rootIndex == 904)
		{
			rewardSkinIndex = 26;
		}
		else
		if (button.rootIndex == 909)
		{
			rewardSkinIndex = 27;
		}
		else
		if (button.rootIndex == 914)
		{
			rewardSkinIndex = 25;
		}

		// The loop picks the entry at rewardSkinIndex in a copy that keeps the skins list order,
		// so rewardSkinIndex and IndexOf(rewardSkin) point to the same skin.
		for (int i = 0; i < characterList.Count; i++)
		{
			GameDataEditor.GDECharacterSkinData skin = characterList[i];
			if (rewardSkinIndex == i)
			{
				rewardSkin = skin;
				break;
			}
		}

		giftPopout = POLPopoutController.CreatePopoutAlertByFile(POLGameManager.GetTranslation("CONGRATS"), POLGameManager.GetTranslation("YOU GET"),
			POLPopoutController.PopoutWindowAlertType.ConfrimMessage, (c, type) =>
			{
			}, "GUI/chrisGiftPopoutConfirm");

		POLRewardPopControl control = giftPopout.GetComponent<POLRewardPopControl>();

		control.noCharTransform.gameObject.SetActive(false);
		control.charTransform.gameObject.SetActive(true);

		control.char_spriteRenenderer.sprite = POLGameDataCenter.GetCharacterStandImage(PersistentSingleton<POLGameManager>.Instance.playerData.skins.IndexOf(rewardSkin));
		rewardSkin.owned = true;
		// Set_skins writes the changed skins list back to the player data after owned is set on
		// the entry.
		PersistentSingleton<POLGameManager>.Instance.playerData.Set_skins();

		// Selection uses the same position in the skins list that was granted above.
		PersistentSingleton<POLGameManager>.Instance.playerData.selectedSkinIndex = rewardSkinIndex;


		StartCoroutine(IEShowRewardResult());
	}

	/// <summary>
	/// Explains why a gift is locked. The level number is parsed from the map button's title, so
	/// that title must hold an integer string or int.Parse throws. In isChris mode the popup also
	/// previews the skin the gift would grant.
	/// </summary>
	public void OpenLockedPopout(POLGiftButton button)
	{
		int number = int.Parse(GetLevelButtonByRootIndex(button.rootIndex).title.text);

		string text = string.Format(POLGameManager.GetTranslation("FINSH_LEVEL_TO_UNLOCK"), number);

		if (!PersistentSingleton<POLGameManager>.Instance.isChris)
		{
			POLPopoutController.CreatePopoutAlert(string.Empty, text, POLPopoutController.PopoutWindowAlertType.ConfrimMessage, (a, b) =>
				{
				}, string.Empty);
		}
		else
		{
			// Uses the same root-index-to-skin mapping as openChrisGift so the preview matches
			// what opening the gift grants.
			GameDataEditor.GDECharacterSkinData rewardSkin = null;
			List<GameDataEditor.GDECharacterSkinData> characterList = new List<GameDataEditor.GDECharacterSkinData>(PersistentSingleton<POLGameManager>.Instance.playerData.skins);

			int rewardSkinIndex = -1;
			if (button.rootIndex == 904)
			{
				rewardSkinIndex = 26;
			}
			else
			if (button.rootIndex == 909)
			{
				rewardSkinIndex = 27;
			}
			else
			if (button.rootIndex == 914)
			{
				rewardSkinIndex = 25;
			}
		
			for (int i = 0; i < characterList.Count; i++)
			{
				GameDataEditor.GDECharacterSkinData skin = characterList[i];
				if (rewardSkinIndex == i)
				{
					rewardSkin = skin;
					break;
				}
			}

			text = string.Format(POLGameManager.GetTranslation("CHRIS_GIFT_LOCK_TEXT"), number);
			giftPopout = POLPopoutController.CreateChrisPopoutAlert(string.Empty, text, 
				POLPopoutController.PopoutWindowAlertType.ConfrimMessage, 
				(a, b) =>
				{
				},
				"POL/Windows/PopoutConfirmConChris");

			POLRewardPopControl control = giftPopout.GetComponent<POLRewardPopControl>();

			control.charTransform.gameObject.SetActive(true);
			control.char_spriteRenenderer.sprite = POLGameDataCenter.GetCharacterStandImage(PersistentSingleton<POLGameManager>.Instance.playerData.skins.IndexOf(rewardSkin));

		}
	}

	/// <summary>
	/// Waits half a second, then tells listeners that coins and maximum energy changed so counters
	/// refresh behind the popup.
	/// </summary>
	public IEnumerator IEShowRewardResult()
	{
		yield return new WaitForSeconds(0.5F);
		PersistentSingleton<POLGameManager>.Instance.POLSendCoinsChanged();
		PersistentSingleton<POLGameManager>.Instance.POLSendMaxEnergyChanged();
	}

	/// <summary>
	/// Handler for the EnergyTimeChanged notification observed in Start. It shows the count as
	/// current/max and rewrites the text only when the energy value changes.
	/// </summary>
	public void EnergyTimeChanged(NotificationCenter.Notification noti)
	{
		if (lastEnergyNum != PersistentSingleton<POLGameManager>.Instance.playerData.energy)
		{
			energyText.text = (PersistentSingleton<POLGameManager>.Instance.playerData.energy) + "/" + PersistentSingleton<POLGameManager>.Instance.GetMaxEnergyNum();
			lastEnergyNum = PersistentSingleton<POLGameManager>.Instance.playerData.energy;
		}
	}

	/// <summary>
	/// Refreshes the free-energy timer once a second in an endless loop. It runs until the
	/// coroutine is stopped or this object is destroyed.
	/// </summary>
	public IEnumerator IEUpdateEnergyTimer()
	{
		while (true)
		{
			PersistentSingleton<POLGameManager>.Instance.RefreshFreeEnergyTimerAndGetNextTimeDuration();

			yield return new WaitForSeconds(1);
		}
	}

	/// <summary>
	/// Observer for CoinsNumberChanged. Start also calls it once to fill the light label.
	/// </summary>
	public void CoinsNumberChanged()
	{
		lightText.text = PersistentSingleton<POLGameManager>.Instance.playerData.numberOfLightBottle + string.Empty;
	}

	public void EndlessButtonTapped()
	{

		if (endlessmodeEnabled)
		{
			if (isEnteringLevel || (mEventSystem.currentSelectedGameObject != null && mEventSystem.currentSelectedGameObject.name != "EndlessButton"))
			{
				return;
			}
			// These flags tell the loaded scene that it runs endless mode from this map scene. On
			// the way back, ChangeMapToSceneIndex reads isOpenFromEndlessMode and sceneIndex to
			// reopen the same scene.
			PersistentSingleton<POLGameManager>.Instance.isEndlessMode = true;
			PersistentSingleton<POLGameManager>.Instance.sceneIndex = currentSceneIndex;
			PersistentSingleton<POLGameManager>.Instance.isOpenFromMap = true;
			PersistentSingleton<POLGameManager>.Instance.isOpenFromEndlessMode = true;
			POLLoadingSceneController.LoadScene("t6");
		}
		else
		{
			POLPopoutController.CreatePopoutAlert(string.Empty, POLGameManager.GetTranslation("CHALLENGE_LOCKED_POPOUT"), POLPopoutController.PopoutWindowAlertType.ConfrimMessage, (a, b) =>
				{
				}, string.Empty);
		}
	}

	/// <summary>
	/// Enters isChris mode once the level after the skill-UI level is unlocked; otherwise it shows
	/// how many levels remain. Entering marks the start story to show, unlocks level 900 if it is
	/// locked, and reloads the map scene, whose Start then loads that map.
	/// </summary>
	public void ChrisEnrtyButtonTapped()
	{
		if (isEnteringLevel || (mEventSystem.currentSelectedGameObject != null && mEventSystem.currentSelectedGameObject.name != "ChrismasBannerButton"))
		{
			return;
		}
		string state = PersistentSingleton<POLGameManager>.Instance.FindLevel(new POLMapLevelInfo(POLGameDataCenter.GetLevelIndexToShowGameSkillAndOtherUI() + 1, 0)).state;

		if (state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.LOCKED))
		{
			string text = string.Format(POLGameManager.GetTranslation("FINSH_LEVEL_TO_UNLOCK_CHRIS"), (POLGameDataCenter.GetLevelIndexToShowGameSkillAndOtherUI() + 1));

		
			POLPopoutController.CreatePopoutAlert(string.Empty, text, POLPopoutController.PopoutWindowAlertType.ConfrimMessage, (a, b) =>
				{
				}, string.Empty);
		}
		else
		{
			PersistentSingleton<POLGameManager>.Instance.isChris = true;
			PersistentSingleton<POLGameManager>.Instance.willShowChrisStartAnimation = true;
	
			GameDataEditor.GDELevelData chrisLevelData = PersistentSingleton<POLGameManager>.Instance.FindLevel(new POLMapLevelInfo(900, 0));
			if (chrisLevelData.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.LOCKED))
			{
				chrisLevelData.state = POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.UNLOCKED);
			}
	
			POLLoadingSceneController.LoadScene("POLMap");
		}
	}

	/// <summary>
	/// Shows a fixed message whatever sceneIndex is passed.
	/// </summary>
	public void ChangeSceneButtonTapped(int sceneIndex)
	{
		POLPopoutController.CreatePopoutAlert(string.Empty, "OTHER SCENE IS NOT AVAILABLE RIGHT NOW", POLPopoutController.PopoutWindowAlertType.ConfrimMessage, (a, b) =>
			{
			}, string.Empty);
	}

	public void HomeButtonTapped()
	{

		if (isEnteringLevel || (mEventSystem.currentSelectedGameObject != null && mEventSystem.currentSelectedGameObject.name != "HomeButton"))
		{
			return;
		}
		POLLoadingSceneController.LoadScene("POLHome");
	}

	/// <summary>
	/// Leaves isChris mode and reloads the map, so Start loads the normal scene for the current
	/// level.
	/// </summary>
	public void ChrisBackToNormalButtonTapped()
	{
		if (isEnteringLevel || (mEventSystem.currentSelectedGameObject != null && mEventSystem.currentSelectedGameObject.name != "ChrisBackToNormalButton"))
		{
			return;
		}
		PersistentSingleton<POLGameManager>.Instance.isChris = false;
	
		POLLoadingSceneController.LoadScene("POLMap");
	}

	public void StatusButtonTapped()
	{
		POLLoadingSceneController.LoadScene("POLStatus");
	}
		
	public void SettingsButtonTapped()
	{
		SetCurrentPageWithAnimation(settingsPage.GetComponent<CanvasGroup>());
		POLJoystickerController.Instance.AddTransformToFocusStack(settingsPage.GetComponent<POLSettingsPage>());
	}


	/// <summary>
	/// Resets alpha to 0 before the fade so a reopened page fades in from transparent. Only the
	/// last opened page is tracked in currentOpeningPage.
	/// </summary>
	public void SetCurrentPageWithAnimation(CanvasGroup g)
	{
		g.alpha = 0;
		g.DOFade(1, 0.5F);
		currentOpeningPage = g.transform;
		currentOpeningPage.gameObject.SetActive(true);
	}


	/// <summary>
	/// Resets the saved data, rebuilds the defaults, and returns to the home scene so nothing keeps
	/// the old state.
	/// </summary>
	public void Debug_ResetData()
	{
		PersistentSingleton<POLGameManager>.Instance.ResetDatas();
		PersistentSingleton<POLGameManager>.Instance.SetupDatas();
		POLLoadingSceneController.LoadScene("POLHome");
	}

	/// <summary>
	/// Marks every level whose root index lies between scene × levels-per-scene and the scene's
	/// last index as finished, and makes the first hidden gift (state -1) for each one available.
	/// The scene's last level is left pending so that reloading the map runs the finish and
	/// transition flow.
	/// </summary>
	public void Debug_UnlockAll()
	{
		int minLoopIndex = currentSceneIndex * PersistentSingleton<POLGameManager>.Instance.MaxNumberOfLevelsPerScene();
		int maxLoopIndex = PersistentSingleton<POLGameManager>.Instance.GetLastLevelIndexInScene(currentSceneIndex);


		GameDataEditor.GDEPlayerDataData playerData = PersistentSingleton<POLGameManager>.Instance.playerData;
		for (int i = 0; i < playerData.levels.Count; i++)
		{
			GameDataEditor.GDELevelData lv = playerData.levels[i];
			if (lv.rootIndex <= maxLoopIndex && lv.rootIndex >= minLoopIndex)
			{
				lv.state = POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.FINISHED);
				for (int j = 0; j < PersistentSingleton<POLGameManager>.Instance.playerData.gifts.Count; j++)
				{
					if (PersistentSingleton<POLGameManager>.Instance.playerData.gifts[j].levelIndex == lv.rootIndex && PersistentSingleton<POLGameManager>.Instance.playerData.gifts[j].state == -1)
					{
						PersistentSingleton<POLGameManager>.Instance.playerData.gifts[j].state = 0;
						break;
					}
				}
			}
			if (lv.rootIndex == maxLoopIndex)
			{
				lv.state = POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.PENDING_ENTER_MAP_TO_FINISH);
			}
			// This star rule covers every level in the player data, not just the range above: a
			// level with 0 stars gets 1, and any other level gets 3.
			if (lv.starNum == 0)
			{
				lv.starNum = 1;
			}
			else
			{
				lv.starNum = 3;
			}
		}
		POLLoadingSceneController.LoadScene("POLMap");
	}


	public void CharacterButtonTapped()
	{
		characterButtonNewIcon.gameObject.SetActive(false);
		SetCurrentPageWithAnimation(characterPage.GetComponent<CanvasGroup>());
		POLJoystickerController.Instance.AddTransformToFocusStack(characterPage.GetComponent<POLCharacterPageController2>());
	}

	public void StoreButtonTapped()
	{
		cloudTransfrom.gameObject.SetActive(false);
		SetCurrentPageWithAnimation(storePage.GetComponent<CanvasGroup>());

		shopButtonNewIcon.gameObject.SetActive(false);
		POLJoystickerController.Instance.AddTransformToFocusStack(storePage.GetComponent<POLStorePage>());
		printButtonInfos();

	}

	/// <summary>
	/// Opens the item page only when at least one owned item lies within the first GetMaxItemNum
	/// entries. Otherwise it shows a popup.
	/// </summary>
	public void ItemsButtonTapped()
	{
		int ownedItemNums = 0;
		for (int i = 0; i < PersistentSingleton<POLGameManager>.Instance.playerData.items.Count; i++)
		{
			GameDataEditor.GDEItemData item = PersistentSingleton<POLGameManager>.Instance.playerData.items[i];
			if (item.owned && i < POLGameDataCenter.GetMaxItemNum())
			{
				ownedItemNums++;
			}
		}
		if (ownedItemNums > 0)
		{
			cloudTransfrom.gameObject.SetActive(false);
			SetCurrentPageWithAnimation(itemPage.GetComponent<CanvasGroup>());

			itemButtonNewIcon.gameObject.SetActive(false);
			POLJoystickerController.Instance.AddTransformToFocusStack(itemPage.GetComponent<POLItemPageController>());
		}
		else
		{
			POLPopoutController.CreatePopoutAlert(string.Empty, POLGameManager.GetTranslation("ITEMS NOT AVAILABLE RIGHT NOW. PLAY MORE LEVELS TO UNLCOK."), POLPopoutController.PopoutWindowAlertType.ConfrimMessage, (a, b) =>
				{
				}, string.Empty);
		}
	}

	public void SkillsButtonTapped()
	{
		cloudTransfrom.gameObject.SetActive(false);
		SetCurrentPageWithAnimation(skillPage.GetComponent<CanvasGroup>());

		skillButtonNewIcon.gameObject.SetActive(false);
		POLJoystickerController.Instance.AddTransformToFocusStack(skillPage.GetComponent<POLSkillControlLayer2>());
	}

	/// <summary>
	/// The fade runs for 0.3 seconds and the page is deactivated in OnComplete, so Update still
	/// sees it as active during the fade. The clouds, the focus stack and the subscription icon are
	/// restored right away.
	/// </summary>
	public void BackToMapButtonTapped()
	{
		currentOpeningPage.GetComponent<CanvasGroup>().DOFade(0, 0.3F).OnComplete(() =>
			{
				currentOpeningPage.gameObject.SetActive(false);
			});
		cloudTransfrom.gameObject.SetActive(true);
		POLJoystickerController.Instance.PopFocusStack();
		RefreshSubscribeStatus();
	}

	/// <summary>
	/// The subscriber icon needs an active monthly subscription, a platform other than the one
	/// flagged isRunningOnTVOS, and the subscription feature turned on.
	/// </summary>
	public void RefreshSubscribeStatus()
	{
		if (PersistentSingleton<POLGameManager>.Instance.IsSubscribedMonthlyReward() && !POLGameManager.isRunningOnTVOS && PersistentSingleton<POLGameManager>.Instance.showSubscriptionFunction)
		{
			subscribedUserIcon.gameObject.SetActive(true);
		}
		else
		{
			subscribedUserIcon.gameObject.SetActive(false);
		}
	}

	public void CloseButtonTapped()
	{
		SceneManager.UnloadScene("POLMap");
	}


	/// <summary>
	/// The value -1999 means there is no previous position yet. The first scroll event takes the
	/// current position as its baseline, so its delta is zero.
	/// </summary>
	Vector2 lastScrollOffset = new Vector2(-1999, -1999);

	/// <summary>
	/// Moves the clouds by 0.4 of the horizontal scroll change. For example, content moving 100
	/// units left shifts the clouds by -40.
	/// </summary>
	public void ScrollViewPositionChanged()
	{
		print("ScrollViewPositionChanged");

		if (lastScrollOffset.x < -999)
		{
			lastScrollOffset = scrollRect.content.position;
		}

		Vector2 scrollDelta = (Vector2)scrollRect.content.position - lastScrollOffset;

		cloudTransfrom.GetComponent<POLUICloudBox>().UpdateCloudsByX(scrollDelta.x * 0.4F);

		lastScrollOffset = scrollRect.content.position;
	}

	/// <summary>
	/// Sets up the map screen. It must run after Awake has set Instance. Notification observers and
	/// labels come first, then the map load, and then the popups and checks that depend on state
	/// changed by that load.
	/// </summary>
	void Start()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "CoinsNumberChanged");
		NotificationCenter.DefaultCenter.AddObserver(this, "EnergyTimeChanged");
		CoinsNumberChanged();
		PersistentSingleton<POLGameManager>.Instance.continueLosingTimes = 0;

		RefreshSubscribeStatus();
	
		if (PersistentSingleton<POLGameManager>.Instance.audioManager)
		{
			PersistentSingleton<POLGameManager>.Instance.audioManager.ChangeMusicTo("UI");
		}

		if (PersistentSingleton<POLGameManager>.Instance.useEnergy == false)
		{
			energyText.transform.parent.gameObject.SetActive(false);
		}

		print("================= is chris" + PersistentSingleton<POLGameManager>.Instance.isChris);
		if (PersistentSingleton<POLGameManager>.Instance.isChris)
		{
			currentSceneIndex = 9;
		}

		PersistentSingleton<POLGameManager>.Instance.playingLevelName = string.Empty;

		currentSelectedLevel = new POLMapLevelInfo(PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().rootIndex,
			PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().subIndex);

		// The scene is the root index divided by the number of levels per scene, using integer
		// division. For example, root 47 with 20 levels per scene gives scene 2.
		int newSetceneIndex = currentSelectedLevel.rootIndex / PersistentSingleton<POLGameManager>.Instance.MaxNumberOfLevelsPerScene();
		// The loading coroutine runs synchronously up to its first yield, which comes after
		// SetupMap and PreUnlockAllNewLevels. So buttonWaitingToBeFinished and
		// willIntroToNextScene are already set when checked below.
		ChangeMapToSceneIndex(newSetceneIndex);
	

		enterButton.GetComponent<CanvasGroup>().alpha = 0;

		if (buttonWaitingToBeFinished != null)
		{
			StartCoroutine(ShowUnlockingAnimations());
		}

		// When the scene just finished and the next regular scene exists (index below 3), the
		// transition is offered only if the star total meets the next scene's requirement.
		// Otherwise the shortfall message is shown once per scene, tracked through
		// finishedButNotDoneSceneIndex.
		if (willIntroToNextScene && currentSceneIndex < 3)
		{
			int toIndex = currentSceneIndex + 1;
			int starsRequired = PersistentSingleton<POLGameManager>.Instance.GetStarRequireForScene(toIndex);
			int starsOwned = PersistentSingleton<POLGameManager>.Instance.GetAllStarNumForScene();
			if (starsOwned < starsRequired)
			{
				if (PersistentSingleton<POLGameManager>.Instance.finishedButNotDoneSceneIndex != currentSceneIndex) {
					PersistentSingleton<POLGameManager>.Instance.finishedButNotDoneSceneIndex = currentSceneIndex;
					POLPopoutController.CreatePopoutMessage(string.Format(POLGameManager.GetTranslation("FINISH SCENE BUT NEED STAR {0}"), starsRequired - starsOwned), null);
				}
			}
			else
			{
				introToNextScenePop = POLPopoutController.CreatePopoutAlert(string.Empty, POLGameManager.GetTranslation("FINISH SCENE"), POLPopoutController.PopoutWindowAlertType.ConfrimMessage, (a, b) => {  
					StartCoroutine(IEIntroToNextScene());}
					, "con").transform;
				PersistentSingleton<POLGameManager>.Instance.finishedButNotDoneSceneIndex = -1;
			}

		}
		else
		if (PersistentSingleton<POLGameManager>.Instance.willShowEndGameAnimation)
		{
			// Each end-game flag is cleared before its popup is created, so the story is offered
			// only on this visit.
			PersistentSingleton<POLGameManager>.Instance.willShowEndGameAnimation = false;
			introToNextScenePop = POLPopoutController.CreatePopoutAlert(string.Empty, POLGameManager.GetTranslation("FINISH GAME"), POLPopoutController.PopoutWindowAlertType.ConfrimMessage, (a, b) => {  ShowGameFinishScene();}, "con").transform;
		}
		else
		if (PersistentSingleton<POLGameManager>.Instance.willShowChrisEndGameAnimation)
		{
			PersistentSingleton<POLGameManager>.Instance.willShowChrisEndGameAnimation = false;
			introToNextScenePop = POLPopoutController.CreatePopoutAlert(string.Empty, POLGameManager.GetTranslation("CHRIS_END_GAME_TEXT"), POLPopoutController.PopoutWindowAlertType.ConfrimMessage, (a, b) => {  ShowChrisGameFinishScene();}, "con").transform;
		}
		else
		if (PersistentSingleton<POLGameManager>.Instance.willShowChrisStartAnimation)
		{
			PersistentSingleton<POLGameManager>.Instance.willShowChrisStartAnimation = false;
			// The start story plays only the first time, tracked by a PlayerPrefs flag. The
			// manager flag is cleared either way.
			int showedStartAni = PlayerPrefs.GetInt("firstTimeShowChrisStartAnim", 0);
			if(showedStartAni == 0)
			{
				PlayerPrefs.SetInt("firstTimeShowChrisStartAnim", 1);
				ShowChrisGameStartScene();
			}
		}

		// When no transition is pending, any of scenes 1 to 3 that qualify for a star-based unlock
		// get their own offer.
		if (!willIntroToNextScene)
		{
			CheckUnlockSceneByStarNum(1);
			CheckUnlockSceneByStarNum(2);
			CheckUnlockSceneByStarNum(3);
		}
		HintNewLevels();

		// Another scene can ask for a page to open on arrival by setting gotoUIPageName. The
		// request is cleared before the page opens.
		if (PersistentSingleton<POLGameManager>.Instance.gotoUIPageName == "skill")
		{
			PersistentSingleton<POLGameManager>.Instance.gotoUIPageName = string.Empty;
			SkillsButtonTapped();
		}
		if (PersistentSingleton<POLGameManager>.Instance.gotoUIPageName == "item")
		{
			PersistentSingleton<POLGameManager>.Instance.gotoUIPageName = string.Empty;
			ItemsButtonTapped();
		}
		if (PersistentSingleton<POLGameManager>.Instance.gotoUIPageName == "char")
		{
			PersistentSingleton<POLGameManager>.Instance.gotoUIPageName = string.Empty;
			CharacterButtonTapped();
		}

		PersistentSingleton<POLGameManager>.Instance.dialogsCanBeSkipped.Clear();

		starText.text = PersistentSingleton<POLGameManager>.Instance.GetAllStarNumForScene() + string.Empty;

		// Scales the map content so its 450-unit height fills the canvas. For example, a canvas
		// 900 units tall gives a scale of 2.
		float mapContentHeight = 450;
		float contentScale = canvas.GetComponent<RectTransform>().sizeDelta.y / mapContentHeight;
		scrollRect.content.localScale = new Vector2(contentScale, contentScale);

		if (PersistentSingleton<POLGameManager>.Instance.lightToReward > 0)
		{
			dailyRewardButton.gameObject.SetActive(true);
		}
		else
		{
			dailyRewardButton.gameObject.SetActive(false);
		}

		CheckNew();

		// The life-tree button appears only after the light-tree level is finished.
		if (PersistentSingleton<POLGameManager>.Instance.FindLevel(new POLMapLevelInfo(POLGameDataCenter.GetLevelIndexToShowLightTree(), 0)).state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.FINISHED))
		{
			lifeTreeButton.gameObject.SetActive(true);
		}
		else
		{
			lifeTreeButton.gameObject.SetActive(false);
		}


		RefreshUIHideState();

		CheckIfShouldShowTut();
		if (!POLGameManager.isChristmasContentAvailable)
		{
			chrisBannerButton.gameObject.SetActive(false);
		}

	}

	/// <summary>
	/// Offers to unlock scene index when the previous scene's last level is finished, this scene's
	/// first level is still locked, and the total stars meet the requirement. On confirm it sets
	/// currentSceneIndex to index - 1 because IEIntroToNextScene2 unlocks currentSceneIndex + 1.
	/// </summary>
	public void CheckUnlockSceneByStarNum(int index)
	{
		GameDataEditor.GDELevelData previousSceneLastLevel = PersistentSingleton<POLGameManager>.Instance.FindLevel(new POLMapLevelInfo(PersistentSingleton<POLGameManager>.Instance.GetLastLevelIndexInScene(index - 1), 0));
		GameDataEditor.GDELevelData sceneFirstLevel = PersistentSingleton<POLGameManager>.Instance.FindLevel(new POLMapLevelInfo((index) * PersistentSingleton<POLGameManager>.Instance.MaxNumberOfLevelsPerScene(), 0));
		if (previousSceneLastLevel.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.FINISHED) &&
			sceneFirstLevel.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.LOCKED))
		{
			int starsRequired = PersistentSingleton<POLGameManager>.Instance.GetStarRequireForScene(index);
			int starsOwned = PersistentSingleton<POLGameManager>.Instance.GetAllStarNumForScene();
			if (starsOwned >= starsRequired)
			{
				introToNextScenePop = POLPopoutController.CreatePopoutAlert(string.Empty, POLGameManager.GetTranslation("UNLOCK_NEW_CHAPTER"), POLPopoutController.PopoutWindowAlertType.ConfrimMessage, (a, b) =>
					{
						currentSceneIndex = index - 1;
						StartCoroutine(IEIntroToNextScene());}
					, "con").transform;
			}
		}
	}

	/// <summary>
	/// Turns on the "new" badges and pops them in with a scale tween. Skills and skins count when
	/// one is unowned and affordable: priced in currency2 when that price is positive, otherwise in
	/// light bottles. Skins also need a light price above zero.
	/// </summary>
	public void CheckNew()
	{
		bool newSkill = false;
		for (int i = 0; i < PersistentSingleton<POLGameManager>.Instance.playerData.skills.Count; i++)
		{
			GameDataEditor.GDESkillData skilldata = PersistentSingleton<POLGameManager>.Instance.playerData.skills[i];
			if (skilldata.currency2 > 0)
			{
				if (!skilldata.owned && skilldata.currency2 <= PersistentSingleton<POLGameManager>.Instance.playerData.currency2)
				{
					newSkill = true;
				}
			}
			else if (!skilldata.owned && skilldata.price <= PersistentSingleton<POLGameManager>.Instance.playerData.numberOfLightBottle)
			{
				newSkill = true;
			}
		}

		if (newSkill)
		{
			skillButtonNewIcon.gameObject.SetActive(true);
			skillButtonNewIcon.transform.localScale = Vector3.zero;
			skillButtonNewIcon.transform.DOScale(Vector3.one, 0.3F).SetEase(Ease.OutBack);
		}

		bool newCharacter = false;
		// The loop runs to characterListResult.Count but reads playerData.skins, so skins must
		// have at least that many entries.
		for (int i = 0; i < PersistentSingleton<POLGameManager>.Instance.characterListResult.Count; i++)
		{
			GameDataEditor.GDECharacterSkinData skinData = PersistentSingleton<POLGameManager>.Instance.playerData.skins[i];
			if (skinData.currency2 > 0)
			{
				if (!skinData.owned && skinData.currency2 <= PersistentSingleton<POLGameManager>.Instance.playerData.currency2)
				{
					newCharacter = true;
				}
			}
			else if (!skinData.owned && skinData.price > 0 && skinData.price <= PersistentSingleton<POLGameManager>.Instance.playerData.numberOfLightBottle)
			{
				newCharacter = true;
			}
		}

		if (newCharacter)
		{
			characterButtonNewIcon.gameObject.SetActive(true);
			characterButtonNewIcon.transform.localScale = Vector3.zero;
			characterButtonNewIcon.transform.DOScale(Vector3.one, 0.3F).SetEase(Ease.OutBack);
		}



		// The item badge is a one-shot flag set elsewhere and cleared here once it is shown.
		int newItemUnlocked = PlayerPrefs.GetInt("newItemUnlocked", 0);
		if (newItemUnlocked == 1)
		{
			itemButtonNewIcon.gameObject.SetActive(true);
			itemButtonNewIcon.transform.localScale = Vector3.zero;
			itemButtonNewIcon.transform.DOScale(Vector3.one, 0.3F).SetEase(Ease.OutBack);
			PlayerPrefs.SetInt("newItemUnlocked", 0);
		}

		// Counts calls in PlayerPrefs and shows the tree badge on every seventh. For example, a
		// stored 6 becomes 7, the badge shows, and 0 is stored.
		int newTree = PlayerPrefs.GetInt("newTree", 0);
		newTree++;
		if (newTree % 7 == 0)
		{
			newTree = 0;
			treeButtonNewIcon.gameObject.SetActive(true);
			treeButtonNewIcon.transform.localScale = Vector3.zero;
			treeButtonNewIcon.transform.DOScale(Vector3.one, 0.3F).SetEase(Ease.OutBack);
		}
		PlayerPrefs.SetInt("newTree", newTree);

	}

	/// <summary>
	/// Suspends joystick focus while the ending speech scene plays and resumes it from the scene's
	/// completion callback. The two methods below work the same way with other text and images.
	/// </summary>
	public void ShowGameFinishScene()
	{
		POLJoystickerController.Instance.StopFocus();

		List<string> sps = new List<string>();
		sps.Add(POLGameManager.GetTranslation("finish_game_str_1"));

		UnityEngine.Events.UnityEvent e = new UnityEngine.Events.UnityEvent();
		e.AddListener(() =>
			{
				POLJoystickerController.Instance.ResumeFocus();
			});
		POLSpeechScene.ShowSpeechSceneWithImage(sps, "/STORY/fin.jpg", e);
	}

	public void ShowChrisGameFinishScene()
	{
		POLJoystickerController.Instance.StopFocus();

		List<string> sps = new List<string>();
		sps.Add(POLGameManager.GetTranslation("CHRIS_END_GAME_TEXT"));

		UnityEngine.Events.UnityEvent e = new UnityEngine.Events.UnityEvent();
		e.AddListener(() =>
			{
				POLJoystickerController.Instance.ResumeFocus();
			});
		POLSpeechScene.ShowSpeechSceneWithImage(sps, "/STORY/christmas.jpg", e);
	}

	public void ShowChrisGameStartScene()
	{
		POLJoystickerController.Instance.StopFocus();

		List<string> sps = new List<string>();
		sps.Add(POLGameManager.GetTranslation("CHRIS_ENTER_TEXT1"));
		sps.Add(POLGameManager.GetTranslation("CHRIS_ENTER_TEXT2"));
		sps.Add(POLGameManager.GetTranslation("CHRIS_ENTER_TEXT3"));

		UnityEngine.Events.UnityEvent e = new UnityEngine.Events.UnityEvent();
		e.AddListener(() =>
			{
				POLJoystickerController.Instance.ResumeFocus();
			});
		POLSpeechScene.ShowSpeechSceneWithImage(sps, "/STORY/christmas.jpg", e);
	}

	public void RefreshMapButtonsStatus()
	{
	
		for (int k = 0; k < mapButtons.Count; k++)
		{
			mapButtons[k].UpdateButtonState();
		}
	}

	/// <summary>
	/// Finishes levels that were left pending: each becomes finished, the next level along every
	/// road it leads into unlocks, and its button is recorded for the finish animation. A
	/// transition to the next scene is flagged when the pending level is the scene's last one.
	/// </summary>
	public void PreUnlockAllNewLevels()
	{
		bool headToNext = false;
		List<POLMapButton> mapBs = new List<POLMapButton>(map.GetComponentsInChildren<POLMapButton>());
		for (int k = 0; k < mapBs.Count; k++)
		{
			POLMapButton mapB = mapBs[k];
			GameDataEditor.GDELevelData levelData = PersistentSingleton<POLGameManager>.Instance.FindLevel(new POLMapLevelInfo(mapB.levelRootIndex, mapB.levelSubIndex));
			if (levelData.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.PENDING_ENTER_MAP_TO_FINISH))
			{
				if (levelData.rootIndex == PersistentSingleton<POLGameManager>.Instance.GetLastLevelIndexInScene(currentSceneIndex))
				{
					headToNext = true;
				}
				levelData.state = POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.FINISHED);
				if (currentSelectedLevel.SameLevel(levelData))
				{
					currentSelectedLevel.rootIndex = levelData.rootIndex;
					currentSelectedLevel.subIndex = levelData.subIndex;
				}
				UnlockLaterRelatedLevels(new POLMapLevelInfo(levelData.rootIndex, levelData.subIndex));
				buttonWaitingToBeFinished = mapB.transform;
			}
			else
			if (levelData.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.FINISHED))
			{
				int nextSceneIndex = currentSceneIndex + 1;
				if (nextSceneIndex <= 3)
				{
					if (levelData.rootIndex == PersistentSingleton<POLGameManager>.Instance.GetLastLevelIndexInScene(currentSceneIndex))
					{
						GameDataEditor.GDELevelData nextLevelData = PersistentSingleton<POLGameManager>.Instance.FindLevel(new POLMapLevelInfo(nextSceneIndex * PersistentSingleton<POLGameManager>.Instance.MaxNumberOfLevelsPerScene(), 0));
						if (nextLevelData.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.LOCKED))
						{
							headToNext = true;
						}
					}
				}
			}
		}
		willIntroToNextScene = headToNext;
		// With debug_OPEN_ALL_LEVELS every level is already finished, so the transition is
		// suppressed.
		if (PersistentSingleton<POLGameManager>.Instance.debug_OPEN_ALL_LEVELS)
		{
			willIntroToNextScene = false;
		}
	}



	/// <summary>
	/// Starts a chapter transition. It opens the scene selector, blocks input except on the
	/// isRunningOnTVOS platform, and plays a three-page story. When the story ends, the callback
	/// runs StartIntroToNextScenes.
	/// </summary>
	public IEnumerator IEIntroToNextScene()
	{
		introToNextScenePop = null;

		MapSelectButtonTapped();

		if (!POLGameManager.isRunningOnTVOS)
		{
			mEventSystem.enabled = false;
		}

		List<string> sps = new List<string>();
		sps.Add(POLGameManager.GetTranslation("finish_chapter_str_1"));
		sps.Add(POLGameManager.GetTranslation("finish_chapter_str_2"));
		sps.Add(POLGameManager.GetTranslation("finish_chapter_str_3"));

		UnityEngine.Events.UnityEvent e = new UnityEngine.Events.UnityEvent();
		e.AddListener(StartIntroToNextScenes);
		POLSpeechScene.ShowSpeechSceneWithImage(sps, "/STORY/passlevel.jpg", e);

		yield return new WaitForSeconds(0.8F);

	}


	public void StartIntroToNextScenes()
	{
		StartCoroutine(IEIntroToNextScene2());
	}

	/// <summary>
	/// Unlocks scene currentSceneIndex + 1 on the selector. layer.mapSelectors must have an entry
	/// at that index. The sequence runs 0.8 seconds, then the effect and unlock animation, 3.8
	/// seconds, then the effect is destroyed 0.5 seconds later, and input returns after a further
	/// 0.3 seconds.
	/// </summary>
	public IEnumerator IEIntroToNextScene2()
	{
		print("unlock scene");
		int index = currentSceneIndex + 1;

		POLMapSelectionLayer layer = selectMapLayer.GetComponent<POLMapSelectionLayer>();

		POLMapSelector sl = layer.mapSelectors[index];
		yield return new WaitForSeconds(0.8F);

		Transform effect = Instantiate(layer.unlockEffectPrefab);
		effect.parent = layer.transform;
		effect.localScale = new Vector3(1, 1, 1);
		effect.position = sl.transform.position;

		sl.UnLockWithAnimation();

		layer.mapSelectors[index - 1].Unselect();
		sl.Select();

		yield return new WaitForSeconds(3.8F);
		Destroy(effect.gameObject, 0.5F);
		yield return new WaitForSeconds(0.3F);

		if (!POLGameManager.isRunningOnTVOS)
		{
			mEventSystem.enabled = true;
		}

		//unlock levels
		int max = PersistentSingleton<POLGameManager>.Instance.MaxNumberOfLevelsPerScene();
		// The new scene's first level has root index levels-per-scene × index. It is unlocked if
		// locked and made current before the selector button is triggered.
		GameDataEditor.GDELevelData info = PersistentSingleton<POLGameManager>.Instance.FindLevel(new POLMapLevelInfo(max * index, 0));
		if (info.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.LOCKED))
			info.state = POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.UNLOCKED);
		currentSelectedLevel = new POLMapLevelInfo(info.rootIndex, info.subIndex);
		PersistentSingleton<POLGameManager>.Instance.SetCurrentLevel(new POLMapLevelInfo(info.rootIndex, info.subIndex));

		layer.ButtonTapped(index);
	}
   
	/// <summary>
	/// Puts an indicator arrow on every unlocked level's button. It is parented to the button with
	/// a zero local position so it sits centred on the button.
	/// </summary>
	public void HintNewLevels()
	{
		List<POLMapButton> mapBs = new List<POLMapButton>(map.GetComponentsInChildren<POLMapButton>());
		for (int k = 0; k < mapBs.Count; k++)
		{
			POLMapButton mapB = mapBs[k];
			GameDataEditor.GDELevelData levelData = PersistentSingleton<POLGameManager>.Instance.FindLevel(new POLMapLevelInfo(mapB.levelRootIndex, mapB.levelSubIndex));

			//new hint
			if (levelData.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.UNLOCKED))
			{
				Transform t = Instantiate(mapIndicatorArrow, mapB.transform.position, Quaternion.identity);
				t.parent = mapB.transform;
				t.localScale = Vector3.one;
				t.localPosition = new Vector3(0, 0, 0);
			}

		}
	}

	/// <summary>
	/// Gives map buttons their level indices and draws stars and progress. On road 0, button j gets
	/// root j + levels-per-scene × scene and sub 0; for example, j = 3 in scene 1 with 20 levels
	/// per scene gives 23. On other roads, a button after the first with root -1 takes the first
	/// button's root and sub j.
	/// </summary>
	public void SetupMap()
	{
		mapButtons.Clear();
		for (int i = 0; i < map.mapRoadData.Count; i++)
		{
			POLMapRoadData roadData = map.mapRoadData[i];
			for (int j = 0; j < roadData.mapLocations.Count; j++)
			{
				POLMapButton mapB = roadData.mapLocations[j];

				//fixed road
				if (i == 0)
				{
					mapB.levelRootIndex = j + PersistentSingleton<POLGameManager>.Instance.MaxNumberOfLevelsPerScene() * currentSceneIndex;
					mapB.levelSubIndex = 0;
				}
				else if (i > 0 && j > 0 && mapB.levelRootIndex == -1)
				{
					POLMapButton mapFisrtB = roadData.mapLocations[0];

					mapB.levelRootIndex = mapFisrtB.levelRootIndex;
					mapB.levelSubIndex = j;
				}

				if (!mapButtons.Contains(mapB))
				{
					mapButtons.Add(mapB);
				}

				GameDataEditor.GDELevelData data = PersistentSingleton<POLGameManager>.Instance.FindLevel(new POLMapLevelInfo(mapB.levelRootIndex, mapB.levelSubIndex));

				// Marks each level that has a button on this map as registered.
				data.registered = true;

				if (PersistentSingleton<POLGameManager>.Instance.debug_OPEN_ALL_LEVELS)
				{
					data.starNum = 3;
					data.state = POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.FINISHED);
				}

				if (data.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.FINISHED) ||
					data.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.PENDING_ENTER_MAP_TO_FINISH))
				{
					// Full stars fill star1, then star3, then star2 as the count rises from 1 to
					// 3.
					if (data.starNum >= 1)
					{
						mapB.star1.sprite = fullStarImage;
						mapB.star1.color = Color.white;
					}
					if (data.starNum >= 2)
					{
						mapB.star3.sprite = fullStarImage;
						mapB.star3.color = Color.white;
					}
					if (data.starNum >= 3)
					{
						mapB.star2.sprite = fullStarImage;
						mapB.star2.color = Color.white;
					}
				}
				else
				{
					mapB.star1.gameObject.SetActive(false);
					mapB.star2.gameObject.SetActive(false);
					mapB.star3.gameObject.SetActive(false);
				}

				// The percentage appears only for unlocked levels with some progress.
				if (data.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.UNLOCKED) && data.percent > 0)
				{
					mapB.percentText.gameObject.SetActive(true);
					mapB.percentText.text = string.Empty + data.percent + "%";
				}

			}
		}

		POLMapButton playingButton = GetLevelButton(currentSelectedLevel);
		if (playingButton != null)
		{
			// The marker sits 2 units below the button.
			Vector2 buttonPotion = playingButton.GetComponent<RectTransform>().anchoredPosition;
			buttonPotion.y -= 2;
			playerSprite.GetComponent<RectTransform>().anchoredPosition = buttonPotion;
			selectedButton = playingButton;

			Vector2 pos = GetLevelButton(currentSelectedLevel).GetComponent<RectTransform>().anchoredPosition;

			float screenWidth = canvas.GetComponent<RectTransform>().rect.size.x / 2;
			print("screen width is " + screenWidth);

			// Scrolls so the button is centred, clamped between 0 and -(content width - screen
			// width). For example, a half-width of 400, button x of 1000 and content width of 1221
			// give -600, clamped to -421.
			float contentX = -pos.x + screenWidth;
			contentX = Mathf.Min(contentX, 0);

			print("width is " + scrollRect.content.rect.width);
			contentX = Mathf.Max(contentX, -scrollRect.content.rect.width + screenWidth * 2);
			scrollRect.content.anchoredPosition = new Vector2(contentX, 0);

			PersistentSingleton<POLGameManager>.Instance.playingLevelName = GetLevelButton(currentSelectedLevel).overideToLevelName;

		}
		else
		{
			// When the current level has no button on this map, the marker is moved far
			// off-screen.
			playerSprite.transform.position = new Vector3(999, 999, 999);
		}
	}

	/// <summary>
	/// Applies saved gift states to the map. State 0 means available (state sprite index 1), 1
	/// means opened (index 2, button disabled, tween paused), and any other state keeps the default
	/// sprite with the tween paused. The gift button takes its level's root index so OpenGift can
	/// find it.
	/// </summary>
	public void SetupGift()
	{
		for (int i = 0; i < PersistentSingleton<POLGameManager>.Instance.playerData.gifts.Count; i++)
		{
			POLMapButton button = GetLevelButtonByRootIndex(PersistentSingleton<POLGameManager>.Instance.playerData.gifts[i].levelIndex);
			if (button != null)
			{
				button.gift.GetComponent<POLGiftButton>().rootIndex = button.levelRootIndex;

				Image img = button.gift.GetComponent<Image>();

				if (PersistentSingleton<POLGameManager>.Instance.playerData.gifts[i].state == 0)
				{
					button.gift.GetComponent<POLGiftButton>().state = 0;
					if (PersistentSingleton<POLGameManager>.Instance.isChris)
					{
						img.sprite = chrisGiftStatuSprites[1];
					}
					else
					{
						img.sprite = giftStatuSprites[1];
					}

				}
				else
				if (PersistentSingleton<POLGameManager>.Instance.playerData.gifts[i].state == 1)
				{
					button.gift.GetComponent<POLGiftButton>().state = 1;
					if (PersistentSingleton<POLGameManager>.Instance.isChris)
					{
						img.sprite = chrisGiftStatuSprites[2];
					}
					else
					{
						img.sprite = giftStatuSprites[2];
					}
					img.GetComponent<Button>().enabled = false;
					button.gift.GetComponent<DOTweenAnimation>().DOPause();
				}
				else
				{
					button.gift.GetComponent<DOTweenAnimation>().DOPause();
				}
				if (POLGameManager.isRunningOnTVOS)
				{
					button.gift.SetActive(false);
				}
				button.gift.GetComponent<POLGiftButton>().RefreshState();
			}
		}
	}

	public void printButtonInfos()
	{
		POLMapButton[] buttons = FindObjectsOfType<POLMapButton>();
		foreach (POLMapButton button in buttons)
		{
			print(button.title.text + ":" + button.levelRootIndex + "_" + button.levelSubIndex);
		}
	}

	/// <summary>
	/// Hides the endless button unless DEBUG_OPEN_ENDLESS_MODE is on and isChris is off. Otherwise
	/// it sets the sprite and enabled state from the scene's challenge state.
	/// </summary>
	public void SetupEndlessButton()
	{
		
		if (!PersistentSingleton<POLGameManager>.Instance.DEBUG_OPEN_ENDLESS_MODE)
		{
			endlessmodeButton.gameObject.SetActive(false);
			return;
		}
			
		if (PersistentSingleton<POLGameManager>.Instance.isChris)
		{
			endlessmodeButton.gameObject.SetActive(false);
			return;
		}

		print("current scene index is " + currentSceneIndex);
		Instance.RefreshEndlessButtonState();
		GameDataEditor.GDEChallengeLevelData levelData = PersistentSingleton<POLGameManager>.Instance.FindChallengeLevel(currentSceneIndex);

		switch (levelData.state)
		{
			case -1:
				{

					// State -1 becomes 0 once the scene's last level is finished. If that level's
					// button is not found, the sprite and endlessmodeEnabled keep their previous
					// values.
					int lastLevelIndex = PersistentSingleton<POLGameManager>.Instance.GetLastLevelIndexInScene(currentSceneIndex);

					print("GetLastLevelIndexInScene is " + lastLevelIndex);
					if (GetLevelButtonByRootIndex(lastLevelIndex) != null)
					{
						POLMapButton button = GetLevelButtonByRootIndex(lastLevelIndex);
						GameDataEditor.GDELevelData lastLevelData = PersistentSingleton<POLGameManager>.Instance.FindLevel(new POLMapLevelInfo(button.levelRootIndex, button.levelSubIndex));
						if (lastLevelData.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.FINISHED))
						{
							levelData.state = 0;
							endlessmodeButton.GetComponent<Image>().sprite = endlessButtonStatusSprites[1];
							endlessmodeEnabled = true;
						}
						else
						{
							endlessmodeButton.GetComponent<Image>().sprite = endlessButtonStatusSprites[0];
							endlessmodeEnabled = false;
						}
					}
				}
				break;
			case 0:
				{
					endlessmodeButton.GetComponent<Image>().sprite = endlessButtonStatusSprites[1];
					endlessmodeEnabled = true;
				}
				break;
			case 1:
				{
					endlessmodeButton.GetComponent<Image>().sprite = endlessButtonStatusSprites[2];
					endlessmodeEnabled = true;
				}
				break;
		}
	}

	/// <summary>
	/// Searches the map hierarchy on every call and returns the first button matching both indices,
	/// or null. GetComponentsInChildren without the include-inactive argument skips inactive
	/// buttons, such as locked ones deactivated on the isRunningOnTVOS platform.
	/// </summary>
	public POLMapButton GetLevelButton(POLMapLevelInfo levelInfo)
	{

		List<POLMapButton> mapBs = new List<POLMapButton>(map.GetComponentsInChildren<POLMapButton>());
		for (int k = 0; k < mapBs.Count; k++)
		{
			POLMapButton mapB = mapBs[k];
			if (mapB.levelRootIndex == levelInfo.rootIndex && mapB.levelSubIndex == levelInfo.subIndex)
			{
				return mapB;
			}
		}
		return null;
	}

	/// <summary>
	/// Like GetLevelButton but matches only the sub-index 0 button of a root index, which is the
	/// button that carries the level's gift.
	/// </summary>
	public POLMapButton GetLevelButtonByRootIndex(int rootIndex)
	{

		List<POLMapButton> mapBs = new List<POLMapButton>(map.GetComponentsInChildren<POLMapButton>());
		for (int k = 0; k < mapBs.Count; k++)
		{
			POLMapButton mapB = mapBs[k];
			if (mapB.levelRootIndex == rootIndex && mapB.levelSubIndex == 0)
			{
				return mapB;
			}
		}
		return null;
	}


	/// <summary>
	/// Buttons unlocked but not yet animated. RefreshLockingStatus fills this list and
	/// ShowUnlockingAnimations scales them in.
	/// </summary>
	List<Transform> buttonsWaitingToBeUnlock = new List<Transform>();

	/// <summary>
	/// Locked levels are deactivated on the isRunningOnTVOS platform. Elsewhere their button is
	/// disabled, the icon hidden and the gift dimmed to half alpha. An unlocked level whose
	/// shownShowAnimation is unset is flagged and queued, so each level animates its unlock once.
	/// </summary>
	public void RefreshLockingStatus()
	{
		
		for (int p = 0; p < map.mapRoadData.Count; p++)
		{
			POLMapRoadData roadData = map.mapRoadData[p];
			for (int i = 0; i < roadData.mapLocations.Count; i++)
			{
				POLMapButton mapB = roadData.mapLocations[i];

				GameDataEditor.GDELevelData levelData = PersistentSingleton<POLGameManager>.Instance.FindLevel(new POLMapLevelInfo(mapB.levelRootIndex, mapB.levelSubIndex));
				if (!PersistentSingleton<POLGameManager>.Instance.isLevelUnlocked(mapB.levelRootIndex, mapB.levelSubIndex))
				{
					if (POLGameManager.isRunningOnTVOS)
					{
						mapB.gameObject.SetActive(false);
					}
					else
					{
						mapB.enabled = false;
						mapB.gameObject.GetComponent<POLMapButton>().enabled = false;
						mapB.icon.gameObject.SetActive(false);
						if (mapB.gift != null)
						{
							mapB.gift.GetComponent<Image>().color = new Color(1, 1, 1, 0.5F);
						}
					}
				}
				else if (!levelData.shownShowAnimation)
				{
					levelData.shownShowAnimation = true;
					buttonsWaitingToBeUnlock.Add(mapB.transform);
					// The popup message comes with the queued unlock of root index 1.
					if (levelData.rootIndex == 1)
					{
						POLPopoutController.CreatePopoutMessage(POLGameManager.GetTranslation("CONGRATS! YOU GET YOUR FIRST 3 STARS."), null);
					}

				}

			}
		}
	}


	/// <summary>
	/// Unlocks the button that directly follows the given level on every road. For example,
	/// finishing (5,0) unlocks (6,0) on the main road and (5,1) on a branch that starts at (5,0).
	/// Only LOCKED states change.
	/// </summary>
	public void UnlockLaterRelatedLevels(POLMapLevelInfo lv)
	{
		for (int p = 0; p < map.mapRoadData.Count; p++)
		{
			POLMapRoadData roadData = map.mapRoadData[p];
			for (int i = 0; i < roadData.mapLocations.Count; i++)
			{
				POLMapButton mapB = roadData.mapLocations[i];
				//find reated button
				if (i > 0)
				{
					POLMapButton mapPreButton = roadData.mapLocations[i - 1];
					if (mapPreButton.levelRootIndex == lv.rootIndex && mapPreButton.levelSubIndex == lv.subIndex)
					{
						//check the next one
						GameDataEditor.GDELevelData levelData = PersistentSingleton<POLGameManager>.Instance.FindLevel(new POLMapLevelInfo(mapB.levelRootIndex, mapB.levelSubIndex));
						if (levelData.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.LOCKED))
						{
							print("UNLOCKING LV " + levelData.rootIndex + " " + levelData.subIndex);
							levelData.state = POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.UNLOCKED);
						}
					}
				}
			}
		}
	}

	public void EnterLevel()
	{
		// Does nothing while the event system has any object selected.
		if (mEventSystem.currentSelectedGameObject != null)
		{
			return;
		}

		isEnteringLevel = true;
		if (isOpenedByStatus)
		{
			// With isOpenedByStatus set, the level changes only on confirm. Cancel and close clear
			// isEnteringLevel so the other buttons work again.
			POLPopoutController.CreatePopoutAlert(string.Empty, "YOU ARE ABOUT TO LEAVE CURRENT LEVEL AND GO TO THIS", POLPopoutController.PopoutWindowAlertType.ConfrimOrCancel, (popout, action) =>
				{
					if (action == POLPopoutController.PopoutWindowAlertActionType.OnCancel)
					{
						isEnteringLevel = false;
						return;
					}
					else
					if (action == POLPopoutController.PopoutWindowAlertActionType.OnConfirm)
					{
						PersistentSingleton<POLGameManager>.Instance.SetCurrentLevel(new POLMapLevelInfo(currentSelectedLevel.rootIndex, currentSelectedLevel.subIndex));
						PersistentSingleton<POLGameManager>.Instance.enterChrisLevelIndex = currentSelectedLevel.rootIndex;
						POLLoadingSceneController.LoadScene("t5");
					}
					else if (action == POLPopoutController.PopoutWindowAlertActionType.OnClose)
					{
						isEnteringLevel = false;
						return;
					}
				}, string.Empty);
			return;
		}

		POLAudioManager.PlayGameEffect(POLAudioManager.Instance.effect_enterLevel);
		PersistentSingleton<POLGameManager>.Instance.isOpenFromMap = true;

		PersistentSingleton<POLGameManager>.Instance.SetCurrentLevel(new POLMapLevelInfo(currentSelectedLevel.rootIndex, currentSelectedLevel.subIndex));
		PersistentSingleton<POLGameManager>.Instance.SetCurrentLevel(currentSelectedLevel);
		PersistentSingleton<POLGameManager>.Instance.enterChrisLevelIndex = currentSelectedLevel.rootIndex;
		// Root level 0 gets the "x" pre-animation on the loading screen; all other levels get
		// none.
		if (PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().rootIndex == 0)
		{
			POLLoadingSceneController.loadingScenePreAnimationName = "x";
		}
		else
		{
			POLLoadingSceneController.loadingScenePreAnimationName = string.Empty;
		}

		POLLoadingSceneController.LoadScene("t5");
	}

	public void EnterLevelDebug()
	{
		PersistentSingleton<POLGameManager>.Instance.debug_OPEN_ALL_LEVELS = true;

		POLLoadingSceneController.LoadScene("POLMap");

	}

	/// <summary>
	/// Plays the level-finish effect on buttonWaitingToBeFinished, hides the enter button and stops
	/// its tweens, and shrinks the queued buttons to zero. After one second they scale back in, and
	/// the last one gets joystick selection if this controller is on top of the focus stack. After
	/// another second it destroys the effect and reveals the gift.
	/// </summary>
	public IEnumerator ShowUnlockingAnimations()
	{
		Transform tf = Instantiate(buttonLevelFinishEffectPrefab, buttonWaitingToBeFinished.position, Quaternion.identity);
		tf.parent = buttonWaitingToBeFinished;

		enterButton.GetComponent<CanvasGroup>().alpha = 0;
		enterButton.GetComponent<CanvasGroup>().DOKill();

		foreach (Transform button in buttonsWaitingToBeUnlock)
		{
			button.transform.localScale = Vector3.zero;
		}

		yield return new WaitForSeconds(1);

		int i = 0;
		foreach (Transform button in buttonsWaitingToBeUnlock)
		{
			POLMapButton mapButton = button.GetComponent<POLMapButton>();

			mapButton.icon.gameObject.SetActive(true);
			mapButton.enabled = true;

			// SetUpdate with true makes the tween ignore Time.timeScale, so it still plays while
			// the game is paused.
			button.transform.DOScale(1, 0.4F).SetUpdate(UpdateType.Normal, true);
			if (i == (buttonsWaitingToBeUnlock.Count - 1) && POLJoystickerController.Instance.focusingStack.Count > 0
				&& POLJoystickerController.Instance.focusingStack[POLJoystickerController.Instance.focusingStack.Count - 1] == transform)
			{
				POLJoystickerController.Instance.SelectGameObject(button.gameObject);
			}
			i++;
		}

		yield return new WaitForSeconds(1);
		Destroy(tf.gameObject);
		showGift();
	}

	/// <summary>
	/// Makes the current level's hidden gift (state -1) available (state 0), restores its sprite
	/// and full opacity, and restarts its tween. Gifts of other levels are left alone.
	/// </summary>
	public void showGift()
	{
		int id = PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel().rootIndex;
		print("GiftLevel :" + id);
		for (int i = 0; i < PersistentSingleton<POLGameManager>.Instance.playerData.gifts.Count; i++)
		{
			if (PersistentSingleton<POLGameManager>.Instance.playerData.gifts[i].levelIndex == id && PersistentSingleton<POLGameManager>.Instance.playerData.gifts[i].state == -1)
			{
				PersistentSingleton<POLGameManager>.Instance.playerData.gifts[i].state = 0;
				POLMapButton button = GetLevelButtonByRootIndex(PersistentSingleton<POLGameManager>.Instance.playerData.gifts[i].levelIndex);
				if (button != null)
				{
					button.gift.GetComponent<POLGiftButton>().state = 0;
					Image img = button.gift.GetComponent<Image>();
					if (PersistentSingleton<POLGameManager>.Instance.isChris)
					{
						img.sprite = chrisGiftStatuSprites[1];
					}
					else
					{
						img.sprite = giftStatuSprites[1];
					}
					img.color = new Color(1, 1, 1, 1);
					button.gift.GetComponent<DOTweenAnimation>().DOPlay();
					if (POLGameManager.isRunningOnTVOS)
					{
						button.gift.SetActive(false);
					}
					button.gift.GetComponent<POLGiftButton>().RefreshState();
				}
			}
		}
	}

	void Update()
	{
		// Escape goes home only when no popup is showing and no page is open. A page that exists
		// but is inactive counts as closed.
		if (Input.GetKeyUp(KeyCode.Escape) && !POLPopoutController.isShowingPopout)
		{
			if (currentOpeningPage != null)
			{
				if (!currentOpeningPage.gameObject.activeSelf)
				{
					POLLoadingSceneController.LoadScene("POLHome");
				}
			}
			else
			{
				POLLoadingSceneController.LoadScene("POLHome");
			}
		}

		// CommunityOp makes this a one-time action: the community button is shown once the flag
		// turns on, then the check stops.
		if (IdreamSkySDKServerConfig.Community && !IdreamSkySDKServerConfig.CommunityOp)
		{
			communityButton.SetActive(IdreamSkySDKServerConfig.Community);
			IdreamSkySDKServerConfig.CommunityOp = true;
		}
	}

	/// <summary>
	/// The first tap on a button selects it and moves the marker 2 units below it. A second tap on
	/// the same button leaves endless mode and enters the level.
	/// </summary>
	public void GoToButton(POLMapButton button)
	{
		if (selectedButton != null && selectedButton == button)
		{
			PersistentSingleton<POLGameManager>.Instance.isEndlessMode = false;

			EnterLevel();
			return;
		}

		POLAudioManager.PlayGameEffect(POLAudioManager.Instance.effect_selectLevel);
		PersistentSingleton<POLGameManager>.Instance.playingLevelName = button.overideToLevelName;
		currentSelectedLevel = new POLMapLevelInfo(button.levelRootIndex, button.levelSubIndex);

		selectedButton = button;
		Vector2 buttonPotion = selectedButton.GetComponent<RectTransform>().anchoredPosition;
		buttonPotion.y -= 2;
		playerSprite.GetComponent<RectTransform>().anchoredPosition = buttonPotion;
	}

	public void MapSelectButtonTapped()
	{
		selectMapLayer.GetComponent<CanvasGroup>().alpha = 0;
		selectMapLayer.GetComponent<CanvasGroup>().DOFade(1, 0.5F);
		selectMapLayer.gameObject.SetActive(true);

		// Stays disabled until IEChangeMapToSceneIndex re-enables it.
		mapSelectButton.interactable = false;

		POLAudioManager.PlayGameEffect(POLAudioManager.Instance.effect_sceneSelectPopout);
		POLJoystickerController.Instance.AddTransformToFocusStack(selectMapLayer.GetComponent<POLMapSelectionLayer>());
	}

	public void ChangeMapToSceneIndex(int index)
	{
		// isChris mode ignores index and uses scene 9. A return from endless mode replaces index
		// with the scene stored when endless mode started.
		if (PersistentSingleton<POLGameManager>.Instance.isChris)
		{
			currentSceneIndex = 9;
			StartCoroutine(IEChangeMapToChrisScene());
		}
		else
		{
			if (PersistentSingleton<POLGameManager>.Instance.isOpenFromEndlessMode)
			{
				currentSceneIndex = PersistentSingleton<POLGameManager>.Instance.sceneIndex;
				index = currentSceneIndex;
			}
			selectMapLayer.GetComponent<POLMapSelectionLayer>().loadingTransform.gameObject.SetActive(true);
			StartCoroutine(IEChangeMapToSceneIndex(index));
		}

	}

	/// <summary>
	/// Loads the isChris map prefab and runs the same setup order as a normal scene, then swaps the
	/// header buttons. The two normal background textures are destroyed, and the isChris background
	/// is faded out, loaded with WWW and faded back in.
	/// </summary>
	public IEnumerator IEChangeMapToChrisScene()
	{
		chrisMapImage.gameObject.SetActive(true);
		scrollRect.content.sizeDelta = new Vector2(800, 450);

		mapTitle.text = POLGameManager.GetTranslation("CHRISMAS");


		if (map != null)
		{
			Destroy(map.gameObject);
		}

		string mapFile = "Map/Map_Chris";
		Transform tf = ((GameObject)Instantiate(Resources.Load(mapFile))).transform;
		tf.parent = scrollRect.content;
		tf.GetComponent<RectTransform>().localPosition = Vector3.zero;
		tf.localScale = Vector3.one;
		map = tf.GetComponent<POLMap>();
		map.FixButtonPositions();

		SetupMap();
		PreUnlockAllNewLevels();
		RefreshLockingStatus();
		RefreshMapButtonsStatus();
		SetupGift();
		SetupEndlessButton();
		homeButton.gameObject.SetActive(false);
		chrisBackToNormalButton.gameObject.SetActive(true);
		chrisBannerButton.gameObject.SetActive(false);
		mapSelectButton.gameObject.SetActive(false);

		string name = "/MAP/ui_maps_chris";

		//fade map out
		map.GetComponent<CanvasGroup>().DOFade(0, 0.3F);
		chrisMapImage.DOColor(Color.black, 0.3F);

		yield return new WaitForSeconds(0.3F);

		string streamingPath = "file://" + Application.streamingAssetsPath;
		streamingPath = "jar:file://" + Application.dataPath + "!/assets";
		print("streamingPath " + streamingPath);
		name = streamingPath + name + ".jpg";

		Texture ori1 = null;
		Texture ori2 = null;

		if (mapImage1.sprite != null)
		{
			ori1 = mapImage1.sprite.texture;
		}
		if (mapImage2.sprite != null)
		{
			ori2 = mapImage2.sprite.texture;
		}

		if (ori1 != null)
		{
			Destroy(ori1);
		}
		if (ori2 != null)
		{
			Destroy(ori2);
		}

		mapImage1.gameObject.SetActive(false);
		mapImage2.gameObject.SetActive(false);

		WWW www = new WWW(name);
		yield return www;

		Texture2D texture = www.texture;
		Rect rec = new Rect(0, 0, texture.width, texture.height);
		// The pivot (0,0) puts the sprite's origin at its lower-left corner.
		Sprite sprite = Sprite.Create(texture, rec, new Vector2(0, 0));

		//fade map in
		chrisMapImage.sprite = sprite;
		map.GetComponent<CanvasGroup>().DOFade(1, 0.3F);
		chrisMapImage.DOColor(Color.white, 0.3F);

		// Every button on the map gets the same highlight tint used for normal scenes.
		List<Button> levelBts = new List<Button>(map.GetComponentsInChildren<Button>());
		for (int i = 0; i < levelBts.Count; i++)
		{
			Button bt = levelBts[i];
			ColorBlock cb = bt.colors;
			cb.highlightedColor = new Color(230.0F / 255.0F, 199.0F / 255.0F, 134.0F / 255.0F, 1);
			bt.colors = cb;
		}
	}

	/// <summary>
	/// Loads a normal scene when the index differs from currentSceneIndex or when returning from
	/// endless mode; otherwise it just closes the selector. currentSceneIndex is set before
	/// SetupMap because SetupMap numbers the buttons from it.
	/// </summary>
	public IEnumerator IEChangeMapToSceneIndex(int index)
	{
		mapSelectButton.gameObject.SetActive(true);
		mapSelectButton.interactable = true;
		scrollRect.content.sizeDelta = new Vector2(1221, 450);

		//fade out selectlayer
		if (selectMapLayer.gameObject.activeSelf)
		{
			selectMapLayer.GetComponent<CanvasGroup>().DOFade(0, 0.3F);
		}

		if (currentSceneIndex != index || PersistentSingleton<POLGameManager>.Instance.isOpenFromEndlessMode)
		{
			//if it's actullay changed

			PersistentSingleton<POLGameManager>.Instance.isOpenFromEndlessMode = false;

			mapImage1.gameObject.SetActive(true);
			mapImage2.gameObject.SetActive(true);

			currentSceneIndex = index;

			mapTitle.text = PersistentSingleton<POLGameManager>.Instance.GetSceneNameLocalized(currentSceneIndex);

			if (map != null)
			{
				Destroy(map.gameObject);
			}

			string mapFile = "Map/Map";
			// Prefab names count from 1. For example, index 0 loads Map/Map1.
			mapFile = mapFile + (index + 1);

			Transform tf = ((GameObject)Instantiate(Resources.Load(mapFile))).transform;
			tf.parent = scrollRect.content;
			tf.GetComponent<RectTransform>().localPosition = Vector3.zero;
			tf.localScale = Vector3.one;

			selectMapLayer.GetComponent<POLMapSelectionLayer>().loadingTransform.gameObject.SetActive(true);
			map = tf.GetComponent<POLMap>();
			map.FixButtonPositions();

			SetupMap();
			PreUnlockAllNewLevels();
			RefreshLockingStatus();
			RefreshMapButtonsStatus();
			SetupGift();
			SetupEndlessButton();

			Texture ori3 = null;
			if (chrisMapImage.sprite != null)
			{
				ori3 = chrisMapImage.sprite.texture;
			}
			if (ori3 != null)
			{
				Destroy(ori3);
			}

			chrisMapImage.gameObject.SetActive(false);
			//load maps
			string name = "/MAP/ui_maps_land_0";

			// Each scene uses two numbered images. For example, index 1 loads ..._03 and ..._04.
			// Scene 0 uses _spring variants when isSpring is set.
			string img1Path = name + (index * 2 + 1);
			string img2Path = name + (index * 2 + 2);

			if (index == 0 && PersistentSingleton<POLGameManager>.Instance.isSpring)
			{
				img1Path += "_spring";
				img2Path += "_spring";
			}

			//fade map out
			map.GetComponent<CanvasGroup>().DOFade(0, 0.3F);
			ROHelper.FadeAllTK2DTextMeshesChildren(map.transform, 0, 0.3F);

			mapImage1.DOColor(Color.black, 0.3F);
			mapImage2.DOColor(Color.black, 0.3F);

			yield return new WaitForSeconds(0.3F);

			string streamingPath = "file://" + Application.streamingAssetsPath;
			streamingPath = "jar:file://" + Application.dataPath + "!/assets";
			print("streamingPath " + streamingPath);
			img1Path = streamingPath + img1Path + ".jpg";
			img2Path = streamingPath + img2Path + ".jpg";

			Texture ori1 = null;
			Texture ori2 = null;

			if (mapImage1.sprite != null)
			{
				ori1 = mapImage1.sprite.texture;
			}
			if (mapImage2.sprite != null)
			{
				ori2 = mapImage2.sprite.texture;
			}

			if (ori1 != null)
			{
				Destroy(ori1);
			}
			if (ori2 != null)
			{
				Destroy(ori2);
			}

			// The old textures are destroyed first, so the sprites are set to emptySprite to avoid
			// pointing at freed textures while the new ones load.
			mapImage1.sprite = emptySprite;
			mapImage2.sprite = emptySprite;

			WWW www = new WWW(img1Path);
			yield return StartCoroutine(new WWWRequest(www));

			Texture2D texture = www.texture;
			// The texture is read before Dispose, and the Texture2D is kept after the WWW is
			// disposed.
			www.Dispose();
			Rect rec = new Rect(0, 0, texture.width, texture.height);
			Sprite sprite1 = Sprite.Create(texture, rec, new Vector2(0, 0));

			WWW www2 = new WWW(img2Path);
			yield return StartCoroutine(new WWWRequest(www2));

			selectMapLayer.gameObject.SetActive(false);
			selectMapLayer.GetComponent<CanvasGroup>().alpha = 1;

			Texture2D texture2 = www2.texture;
			www2.Dispose();
			Rect rec2 = new Rect(0, 0, texture2.width, texture2.height);
			Sprite sprite2 = Sprite.Create(texture2, rec2, new Vector2(0, 0));

			//fade map in
			mapImage1.sprite = sprite1;
			mapImage2.sprite = sprite2;
			map.GetComponent<CanvasGroup>().DOFade(1, 0.3F);
			ROHelper.FadeAllTK2DTextMeshesChildren(map.transform, 1, 0.3F);
			mapImage1.DOColor(Color.white, 0.3F);
			mapImage2.DOColor(Color.white, 0.3F);
			selectMapLayer.GetComponent<POLMapSelectionLayer>().loadingTransform.gameObject.SetActive(false);

		}
		else
		{
			//not even change scene
			selectMapLayer.gameObject.SetActive(false);
			selectMapLayer.GetComponent<CanvasGroup>().alpha = 1;
			selectMapLayer.GetComponent<POLMapSelectionLayer>().loadingTransform.gameObject.SetActive(false);
		}

		List<Button> levelBts = new List<Button>(map.GetComponentsInChildren<Button>());
		for (int i = 0; i < levelBts.Count; i++)
		{
			Button bt = levelBts[i];
			ColorBlock cb = bt.colors;
			cb.highlightedColor = new Color(230.0F / 255.0F, 199.0F / 255.0F, 134.0F / 255.0F, 1);
			bt.colors = cb;
		}
		// The map takes joystick focus only when no transition popup is waiting. Focus stops while
		// the tutorial panel is showing.
		if (introToNextScenePop == null)
		{
			POLJoystickerController.Instance.AddTransformToFocusStack(this);
		}
		if (introPanel.gameObject.activeSelf)
		{
			POLJoystickerController.Instance.StopFocus();
		}


	}


	/// <summary>
	/// Gives the joystick every button under mapRootTransform except map buttons whose POLMapButton
	/// component is disabled, which marks them as locked. Focus starts on the selected level, or on
	/// the home button when none is selected.
	/// </summary>
	public void OnGameControllerFocus()
	{
		List<Button> buttons = new List<Button>(mapRootTransform.GetComponentsInChildren<Button>());
		List<Button> buttonToRemove = new List<Button>();
		foreach (Button button in buttons)
		{
			if (button.GetComponent<POLMapButton>() != null && !button.GetComponent<POLMapButton>().enabled)
			{
				buttonToRemove.Add(button);
			}
		}
		foreach (Button button in buttonToRemove)
		{
			buttons.Remove(button);
		}

		if (selectedButton != null && selectedButton.GetComponent<Button>() != null)
		{
			POLJoystickerController.Instance.FocusButtons(buttons, selectedButton.GetComponent<Button>());
		}
		else
		{
			POLJoystickerController.Instance.FocusButtons(buttons, homeButton);
		}


	}

	public void OnGameControllerLostFocus()
	{


	}

	/// <summary>
	/// Grants the first unowned skin in a reordered copy of the skins list. The ListPlaceIndexTo
	/// calls set that order. A skin comes with small random resources; when every skin is owned,
	/// larger random resources are given instead.
	/// </summary>
	public void RewardNewCharacter()
	{
		GameDataEditor.GDECharacterSkinData skin = null;

		List<GameDataEditor.GDECharacterSkinData> characterList = new List<GameDataEditor.GDECharacterSkinData>(PersistentSingleton<POLGameManager>.Instance.playerData.skins);

		ROHelper.ListPlaceIndexTo<GameDataEditor.GDECharacterSkinData>(characterList, 22, 0);
		ROHelper.ListPlaceIndexTo<GameDataEditor.GDECharacterSkinData>(characterList, 23, 1);
		ROHelper.ListPlaceIndexTo<GameDataEditor.GDECharacterSkinData>(characterList, 24, 2);
		ROHelper.ListPlaceIndexTo<GameDataEditor.GDECharacterSkinData>(characterList, 28, 3);
		ROHelper.ListPlaceIndexTo<GameDataEditor.GDECharacterSkinData>(characterList, 29, 4);
		ROHelper.ListPlaceIndexTo<GameDataEditor.GDECharacterSkinData>(characterList, 30, 5);
		ROHelper.ListPlaceIndexTo<GameDataEditor.GDECharacterSkinData>(characterList, 31, 6);
		ROHelper.ListPlaceIndexTo<GameDataEditor.GDECharacterSkinData>(characterList, 32, 7);
		ROHelper.ListPlaceIndexTo<GameDataEditor.GDECharacterSkinData>(characterList, 33, 8);
		ROHelper.ListPlaceIndexTo<GameDataEditor.GDECharacterSkinData>(characterList, 34, 9);
		ROHelper.ListPlaceIndexTo<GameDataEditor.GDECharacterSkinData>(characterList, 35, 10);
		ROHelper.ListPlaceIndexTo<GameDataEditor.GDECharacterSkinData>(characterList, 36, 11);
		ROHelper.ListPlaceIndexTo<GameDataEditor.GDECharacterSkinData>(characterList, 20, 12);
		ROHelper.ListPlaceIndexTo<GameDataEditor.GDECharacterSkinData>(characterList, 21, 13);

		for (int i = 0; i < characterList.Count; i++)
		{
			GameDataEditor.GDECharacterSkinData ch = characterList[i];

			if (!ch.owned)
			{
				skin = ch;
				break;
			}
		}
			
		if (skin == null)
		{
			// Random.Range with ints excludes the upper bound: light 100–499, currency2 50–149 and
			// energy 100–149.
			int light = Random.Range(100, 500);
			int money = Random.Range(50, 150);
			int energy = Random.Range(100, 150);
			print("light currency2 energy :" + light + ", " + money + ", " + energy);
			giftPopout = POLPopoutController.CreatePopoutAlertByFile(POLGameManager.GetTranslation("CONGRATS"), POLGameManager.GetTranslation("YOU GET"),
				POLPopoutController.PopoutWindowAlertType.ConfrimMessage, (c, type) =>
					{
					}, "GUI/giftPopoutConfirm");

			giftPopout.gameObject.SetActive(true);

			POLRewardPopControl control = giftPopout.GetComponent<POLRewardPopControl>();
			control.noChar_currency2Text.text = money + string.Empty;
			control.noChar_energyText.text = energy + string.Empty;
			control.noChar_lightText.text = light + string.Empty;

			control.noCharTransform.gameObject.SetActive(true);
			control.charTransform.gameObject.SetActive(false);
			PersistentSingleton<POLGameManager>.Instance.playerData.currency2 += money;
			PersistentSingleton<POLGameManager>.Instance.playerData.energy += energy;
			PersistentSingleton<POLGameManager>.Instance.playerData.numberOfLightBottle += light;
			StartCoroutine(IEShowRewardResult());
		}
		else
		{
			// With a skin granted the extra amounts are smaller: light 10–49, currency2 10–29 and
			// energy 10–14.
			int light = Random.Range(10, 50);
			int money = Random.Range(10, 30);
			int energy = Random.Range(10, 15);
			print("light currency2 energy :" + light + ", " + money + ", " + energy);
			giftPopout = POLPopoutController.CreatePopoutAlertByFile(POLGameManager.GetTranslation("CONGRATS"), POLGameManager.GetTranslation("YOU GET"),
				POLPopoutController.PopoutWindowAlertType.ConfrimMessage, (c, type) =>
					{
					}, "GUI/giftPopoutConfirm");
			POLRewardPopControl control = giftPopout.GetComponent<POLRewardPopControl>();
			control.char_currency2Text.text = money + string.Empty;
			control.char_energyText.text = energy + string.Empty;
			control.char_lightText.text = light + string.Empty;
			control.noCharTransform.gameObject.SetActive(false);
			control.charTransform.gameObject.SetActive(true);

			// The image index comes from the original skins list, not the reordered copy.
			control.char_spriteRenenderer.sprite = POLGameDataCenter.GetCharacterStandImage
			(PersistentSingleton<POLGameManager>.Instance.playerData.skins.IndexOf(skin));
			skin.owned = true;
			PersistentSingleton<POLGameManager>.Instance.playerData.Set_skins();

			PersistentSingleton<POLGameManager>.Instance.playerData.currency2 += money;
			PersistentSingleton<POLGameManager>.Instance.playerData.energy += energy;
			PersistentSingleton<POLGameManager>.Instance.playerData.numberOfLightBottle += light;
			StartCoroutine(IEShowRewardResult());
		}
	}

	public void ShowCommunity()
	{
		IdreamSkySDK.ShowCommunity();
	}

	public void DEBUG_OpenGodLike()
	{
		if (PersistentSingleton<POLGameManager>.Instance.DEBUG_GODLIKE)
		{
			PersistentSingleton<POLGameManager>.Instance.DEBUG_GODLIKE = false;
		}
		else
		{
			PersistentSingleton<POLGameManager>.Instance.DEBUG_GODLIKE = true;
		}
	}

	public void DEBUG_AddMoney()
	{
		PersistentSingleton<POLGameManager>.Instance.playerData.currency2 += 100;
	}

	public void DEBUG_StopMusic()
	{
		PersistentSingleton<POLGameManager>.Instance.audioManager.StopMusic();
	}

	public void DEBUG_ResumeMusic()
	{
		PersistentSingleton<POLGameManager>.Instance.audioManager.ResumeMusic();
	}


	/// <summary>
	/// Marks the selected level pending with 3 stars and makes its first hidden gift available. It
	/// then reloads the map so the finish, unlock and gift flow runs as if the level had been
	/// completed.
	/// </summary>
	public void DEBUG_OpenSelectedLevel()
	{
		
		PersistentSingleton<POLGameManager>.Instance.SetCurrentLevel(new POLMapLevelInfo(currentSelectedLevel.rootIndex, currentSelectedLevel.subIndex));
		PersistentSingleton<POLGameManager>.Instance.SetCurrentLevel(currentSelectedLevel);
		PersistentSingleton<POLGameManager>.Instance.enterChrisLevelIndex = currentSelectedLevel.rootIndex;

		GameDataEditor.GDELevelData data =  PersistentSingleton<POLGameManager>.Instance.GetCurrentLevel();
		data.state = POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.PENDING_ENTER_MAP_TO_FINISH);

		for (int i = 0; i < PersistentSingleton<POLGameManager>.Instance.playerData.gifts.Count; i++)
		{
			if (PersistentSingleton<POLGameManager>.Instance.playerData.gifts[i].levelIndex == data.rootIndex
				&& PersistentSingleton<POLGameManager>.Instance.playerData.gifts[i].state == -1)
			{
				PersistentSingleton<POLGameManager>.Instance.playerData.gifts[i].state = 0;
				break;
			}
		}

		data.starNum = 3;
		POLLoadingSceneController.LoadScene("POLMap");
	}

}
