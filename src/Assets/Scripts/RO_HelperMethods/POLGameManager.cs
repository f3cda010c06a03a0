using UnityEngine;
using System.Collections;
using GameDataEditor;

using System.Collections.Generic;
using I2.Loc;
using I2.Loc.SimpleJSON;

using System;
using Fungus;
using Prime31;

public class POLGameManager : PersistentSingleton<POLGameManager> {
	
	public GDEPlayerDataData playerData;
	
	public GDESettingsData settingsData;
	
	public string playingLevelName = "";
	public string playingMapLevelName = "xx1"; // used to index current map id when play next level
	
	// PopoutController use this string to tell ui controller which ui to be go to
	public string gotoUIPageName = "";

	public int gotoSkinIndex = -1;
	
	public bool isOpenFromMap;
	
	public int lastLevelRootIndex = -1;
	public int lastLevelSubIndex = -1;
	
	public int continueLosingTimes;
	
	[System.NonSerialized]
	public bool debug_OPEN_ALL_LEVELS;
	
	[System.NonSerialized]
	public bool useEnergy = true;
	
	public int lightToReward;
	
	int timeToRecoverEnergy = 120; // every 120s get 1 energy
	
	public bool hasShownHealthPopInChina;
	
	public POLAudioManager audioManager;
	
	public List<string> dialogsCanBeSkipped = new List<string>();

	private enum POLGameSkillType {
	    POLGameSkillType_HP,
		POLGameSkillType_LIGHT,
		POLGameSkillType_TIME
	};
	
	// Scene Names
	private List<string> sceneNames = new List<string>(){"S1_NAME", "S2_NAME", "S3_NAME", "S4_NAME"};
	
	public int finishedButNotDoneSceneIndex = -1;
	
	[System.NonSerialized]
	public bool DEBUG_GODLIKE;
	
	// FLAGS
	[System.NonSerialized]
	public bool DEBUG_SKIP_TUT;
	[System.NonSerialized]
	public bool DEBUG_UNLIMITED_ENERGY;
	
	private bool DEBUG_HIDE_ALL_ADS = false;
	
	[System.NonSerialized]
	public bool showSubscriptionFunction = false;
	
	[System.NonSerialized]
	public bool DEBUG_showDebugButtons;
	
	[System.NonSerialized]
	public bool ENABLE_IOS_PUSH_NOTIFICATION = true;
	
	
	public JSONClass levelObject;

	
	public static bool isRunningOnTVOS = false;
	public static bool tutOnTVOSHasShown = false; 
	
	public bool willShowEndGameAnimation;
	
	 string savingVersion = "cv1";

	public bool isSubscribed = false;
	bool isRestoringSubscriptions;
	public bool isRestoringPurchases;
	
	public List<Dictionary<string, string>> characterListResult;
	
	public List<Dictionary<string, string>> itemsListResult;
	
	[System.NonSerialized]
	public bool DEBUG_OPEN_ENDLESS_MODE = true;
	[System.NonSerialized]
	public bool DEBUG_changeAllStoneToStar;
	public bool isEndlessMode;
	public int sceneIndex;
	public int reviveTimes;
	public bool isOpenFromEndlessMode;
	
	public bool isChris;
	public bool willShowChrisEndGameAnimation;
	public bool willShowChrisStartAnimation;
	public int enterChrisLevelIndex = -1;
	public static bool isChristmasContentAvailable = true;
	
	public bool isSpring = true; // used for UI changed on Nov 19
	
	//Sharing
	public bool willShareNewItem;
	public string shareItemName;
	
	public class POLMapLevelLinkInfo
	{
		public int rootIndex = 0;
		public int subIndex = 0;
		
		public string fileName = "";
	}
	
	void Awake() {
		
		
		base.Awake();
		if (POLGameManager.Instance == this) {
			GDEDataManager.Init("gde_data",false);
			SetupDatas();
		
			this.gameObject.AddComponent<ResourceManager>();
		}
	}

		
	void Start () {
		if (POLGameManager.Instance == this) {
			if (POLGameDataCenter.GetLocalDataIsSubscribed() == true)
			{
				isSubscribed = true;
			}
			
			RestoreSubscribe();
			
			
			SetupSystem();
		
			SetupMusicSource();
			
			UpdateMusicAndSoundState();
		
		
			Application.targetFrameRate = 60;
		
			
		
			RefreshFreeEnergyTimerAndGetNextTimeDuration();
		
			// setup local language 
			string cc = PersistentSingleton<RONativeBridge>.Instance.CallFromUnity("systemLanguage", "");
		
			if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified) {
				LocalizationManager.CurrentLanguage = "Chinese (Simplified)";
				if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
					LocalizationManager.CurrentLanguage = "Chinese (Traditional)";
				}
			} 
			else if (Application.systemLanguage == SystemLanguage.ChineseTraditional) {
				LocalizationManager.CurrentLanguage = "Chinese (Traditional)";
			}
			else {
				LocalizationManager.CurrentLanguage = "English";
			}
			if (cc == "ct") {
				LocalizationManager.CurrentLanguage = "Chinese (Traditional)";
			}
			
			InvokeRepeating("UpdateEnergyTimer", 0, 1);
			
			LoadLevelFile2();
			
			
			//check lights rewards
			CheckRewardLightsAndReturnRemainTime();
			
			if (POLGameManager.Instance.IsSubscribedMonthlyReward()) {
				timeToRecoverEnergy = 60;
			}
		}
	}
	
	public void RestoreSubscribe()
	{
		
		
	}
	
	void OnApplicationPause (bool pauseStatus) {
		
			int nextOrangeTimeSec = POLGameManager.Instance.NextFruitTime();
			
			int lightRewardTime = CheckRewardLightsAndReturnRemainTime();
			
			
			int remainTimeToFullEnergy = (GetMaxEnergyNum() - playerData.energy) * timeToRecoverEnergy;
			int nextTime = remainTimeToFullEnergy;
			string notificationDes = GetTranslation("NOTI_YOUR_ENERGY_IS_FULL_YOU_CAN_PLAY_NOW");
			if (nextOrangeTimeSec > remainTimeToFullEnergy && TREE_GetEmptyFruitPos() != -1) {
				nextTime = nextOrangeTimeSec;
				notificationDes = GetTranslation("YOUR_FRUIT_IS_GROWN_UP");
			}
			
			System.DateTime now = DateTime.Now;
			if (now.Hour > 4 && now.Hour < 18) {
				nextTime = nextTime + 5 * 60 * 60;
			}
			else {
				nextTime = nextTime + 20 * 60 * 60;
			}
		
	}
	
	public bool IsSubscribedMonthlyReward()
	 {
		 if (isSubscribed == true)
		 {
			 return true;
		}
		else 
		{
			return false;
		}
	}
	
	public int DaysUntilNextSubscribedMonthlyReward() {
		
		if (IsSubscribedMonthlyReward() == false) {
			return 30;
		}
		
		string subTimeString = "lastSubTimeSaveStr";
		int lastSubTime = PlayerPrefs.GetInt(subTimeString, 0);
		
		if (lastSubTime <= 0) {
			return 0;
		}
		
		// Set today's software date into our software ruler(start at year 1970,1.1.1)
		DateTime todaysDate = new DateTime(1970,1,1,0,0,0,DateTimeKind.Utc); //set our ruler's datetime DateTimeKind as utc 
		// Because this project is set for utc time ,if not set the ruler's datetime utc ,the data time will increase 8h.
		
		todaysDate = todaysDate.AddSeconds(lastSubTime);
		
		int todaysMaxDaysNum = DateTime.DaysInMonth(todaysDate.Year, todaysDate.Month);
		
		int restDays = todaysMaxDaysNum - todaysDate.Day;
		
		DateTime newSubDate = new DateTime(todaysDate.Year, todaysDate.Month, todaysDate.Day, todaysDate.Hour, todaysDate.Minute, todaysDate.Second, DateTimeKind.Utc);
		
		newSubDate = newSubDate.AddDays(restDays);
		
		DateTime myDate1 = new DateTime(1970,1,1,0,0,0,DateTimeKind.Utc);
		
		int newSubTimeInt = (int)(newSubDate - myDate1).TotalSeconds;
		
		// get current date
		int timeToday = ROHelper.MyTimeWithoutTodaySeconds();
		
		if (timeToday >= newSubTimeInt) {
			return 0;
		}
		
		return ((newSubTimeInt - timeToday) / 86400 + 1);
	}
	
	public void SetupTimeSubscribedMonthlyReward() {
		// Resette the last refresh time
		string subTimeString = "lastSubTimeSaveStr";
		
		int timeToday = ROHelper.MyTime();
		
		PlayerPrefs.SetInt(subTimeString, timeToday);
	}
	
	public void SetupSystem() {
	}
	
	public int GetCurrentEnergyWaste() {
		int waste = 1;
		
		int sceneI = POLGameManager.Instance.GetCurrentLevel().rootIndex / POLGameManager.Instance.MaxNumberOfLevelsPerScene();
		
		if (sceneI == 1 || sceneI == 2) {
			waste = 2;
		}
		else if (sceneI == 3) {
				waste = 3;
		}
		return waste;
	}
	
	public int CheckRewardLightsAndReturnRemainTime() {
		
		if (POLGameManager.Instance.GetSkill("LIGHT2").owned == true) {
			
			string lastRewardTimeString = "LIGHT2_lastRewardTimeStr";
			
			int lastRewardTime = PlayerPrefs.GetInt(lastRewardTimeString, 0);
			
			// get current date
			int timeToday = ROHelper.MyTime();
			
			if (lastRewardTime == 0) {
				PlayerPrefs.SetInt (lastRewardTimeString, timeToday);
				lastRewardTime = timeToday;
			}

			
			int onedayInSec = 86400;
			if (timeToday - lastRewardTime >= onedayInSec) {
				
				PlayerPrefs.SetInt (lastRewardTimeString, timeToday);
				
				lightToReward = 50;
				if (POLGameManager.Instance.GetSkill("LIGHT4").owned == true) {
					lightToReward = 100;
				}
				
				return 0;
			}
			else {
				return (onedayInSec - (timeToday - lastRewardTime));
			}
		}
		else {
			return -1;
		}
		
	}
	
	public string GetLevelFileName(int rootIndex, int subIndex) {
		
		int maxNumOfLevelsPerScene = MaxNumberOfLevelsPerScene();
		
		string levelGroupKey = ((rootIndex / maxNumOfLevelsPerScene)*maxNumOfLevelsPerScene)+"";
	
		if (subIndex > 0) {
			levelGroupKey = rootIndex +"-"+ 1;
		}
		
		JSONClass levelGroup = levelObject[levelGroupKey].AsObject;
		JSONArray levelFileNames = levelGroup["levels"].AsArray;
		
		if (subIndex == 0) {
			string firstFileName = levelFileNames[0];
			int fileIndex = rootIndex % maxNumOfLevelsPerScene;
			if (firstFileName.Length == 0) {
				fileIndex = fileIndex + 1;
			}
			return levelFileNames[fileIndex];
		}
		else {
			string firstFileName = levelFileNames[0];
			int fileIndex = subIndex - 1;
			if (firstFileName.Length == 0) {
				fileIndex = fileIndex + 1;
			}
			return levelFileNames[fileIndex];
		}
	}
	
	public bool ShouldStartEnergyWasteAnimation() {
		if (POLGameManager.Instance.isEndlessMode == true) {
			return true;
		}
		
		if (POLGameManager.Instance.GetCurrentLevel().rootIndex != 0) {
			return true;
		}
		else {
			return false;
		}
	}
	

	public void LoadLevelFile2()
	{
		
		string levelsJson = (Resources.Load("Map/pol2_levels") as TextAsset).text;
		print("getting level info : " + levelsJson);
		
		int count=0;
		
		if(levelsJson.Length >= 0){
			levelObject = JSON.Parse(levelsJson).AsObject;
		}
		
		print("pass level success : " + count);
	}
	
	public void LoadLevelFile() {
	}
	
	
	public System.Collections.IEnumerator IEUpdateEnergyTimer()
	{
		while(true)
		{
			int next = POLGameManager.Instance.RefreshFreeEnergyTimerAndGetNextTimeDuration();
			Hashtable hash = new Hashtable();
			hash.Add("next", next);
			NotificationCenter.DefaultCenter.PostNotification(this, "EnergyTimeChanged" , hash);
			
			yield return new WaitForSeconds(1);
		}
	}
	
	public void UpdateEnergyTimer() {
		int next = POLGameManager.Instance.RefreshFreeEnergyTimerAndGetNextTimeDuration();
		Hashtable hash = new Hashtable();
		hash.Add("next", next);
		NotificationCenter.DefaultCenter.PostNotification(this, "EnergyTimeChanged" , hash);
	}

	public void SetupMusicSource() {
		
		Transform bgm = Instantiate(Resources.Load<Transform>("Music/bgm"));
		bgm.parent = transform;
		
		audioManager = bgm.GetComponent<POLAudioManager>();
		
		audioManager.audioSource.ignoreListenerVolume = true;
		audioManager.audioSource.clip = audioManager.musicOpen;
		audioManager.audioSource.loop = true;
		audioManager.audioSource.Play();
	}
	
	public void POLSendCoinsChanged() {
		NotificationCenter.DefaultCenter.PostNotification(this, "CoinsNumberChanged");
	}
	
	public void POLSendEnergyChanged() {
		NotificationCenter.DefaultCenter.PostNotification(this, "EnergyTimeChanged");
	}
	
	public void POLSendMaxEnergyChanged() {
		NotificationCenter.DefaultCenter.PostNotification(this, "MaxEnergyChanged");
	}
	
	public void POLPopYouGetLightAndReward(int lightNum) {
		
		string message = String.Format(GetTranslation("YOU_GET_X_LIGHTS"), lightNum);
		
		POLGameManager.Instance.playerData.numberOfLightBottle += lightNum;
		NotificationCenter.DefaultCenter.PostNotification(this, "CoinsNumberChanged");
		
		POLPopoutController.CreatePopoutAlert(POLGameManager.GetTranslation("WOW!"), message, POLPopoutController.PopoutWindowAlertType.ConfrimMessage, delegate( POLPopoutController popoutController, POLPopoutController.PopoutWindowAlertActionType actionType) {
        }, "");
	}
	
	public void POLCurrencyNotEnoughAlert(POLGameDataCenter.POLCurrencyType type = POLGameDataCenter.POLCurrencyType.POLCurrencyType_Light, bool showToBuy = true) {
		
		
		
		if (type == POLGameDataCenter.POLCurrencyType.POLCurrencyType_Light) {
			if (showToBuy == false) {
				
				POLPopoutController.CreatePopoutAlert("", GetTranslation("LIGHT_NOT_ENOUGH"), POLPopoutController.PopoutWindowAlertType.ConfrimMessage);
				
			}
			else {
				POLPopoutController.CreatePopoutAlert("", GetTranslation("LIGHT_NOT_ENOUGH_TOBUY"), POLPopoutController.PopoutWindowAlertType.ConfrimOrCancel, delegate( POLPopoutController popoutController, POLPopoutController.PopoutWindowAlertActionType actionType) {
						if (actionType == POLPopoutController.PopoutWindowAlertActionType.OnConfirm) {
							POLPopoutStore.CreatePopoutStore();
						}
		        });
			}
		}
		else {
			if (showToBuy == false) {
				POLPopoutController.CreatePopoutAlert("", GetTranslation("CRYSTAL_NOT_ENOUGH"), POLPopoutController.PopoutWindowAlertType.ConfrimMessage);
			}
			else {
				POLPopoutController.CreatePopoutAlert("", GetTranslation("CRYSTAL_NOT_ENOUGH_TOBUY"), POLPopoutController.PopoutWindowAlertType.ConfrimOrCancel, delegate( POLPopoutController popoutController, POLPopoutController.PopoutWindowAlertActionType actionType) {
						if (actionType == POLPopoutController.PopoutWindowAlertActionType.OnConfirm) {
							POLPopoutStore.CreatePopoutStore();
						}
		        });
			}
		}
	}
	
	public void ResetDatas(){
		
		PlayerPrefs.DeleteAll();
		GDEDataManager.ClearSaved();
	}
	
	// return next free time duration
	public int RefreshFreeEnergyTimerAndGetNextTimeDuration() {
		
		string resetTimeString = "last_free_time";
		
		int lastRestTime = PlayerPrefs.GetInt(resetTimeString, 0);
		
		// get current date
		int timeToday = ROHelper.MyTime();
		
		int maxNum = GetMaxEnergyNum();
		
		bool returnValue = false;
		
		
		
		if (lastRestTime == 0) {
			
			playerData.energy = maxNum;
			PlayerPrefs.SetInt (resetTimeString, timeToday);
			
			returnValue = true;
		}
		else {
			int elapsedSec =  timeToday - lastRestTime;
			
			int energyToAdd = elapsedSec / timeToRecoverEnergy;
			
			if (energyToAdd >= 1) {
				if (playerData != null) {
					if (playerData.energy < maxNum) {
						
						playerData.energy = playerData.energy + energyToAdd;
						playerData.energy = Mathf.Min(playerData.energy, maxNum);
						PlayerPrefs.SetInt (resetTimeString, lastRestTime + energyToAdd * timeToRecoverEnergy);
						returnValue = true;
					}
				}
			}
			
		}
		if (returnValue) {
			return 0;
		}
		
		return (lastRestTime + timeToRecoverEnergy - timeToday);
	}

	
	public void SetupDatas(){
		playerData = new GDEPlayerDataData("playerData");
		settingsData = new GDESettingsData("settings");
		
		// setup level here
		if (playerData.levels.Count == 0) {
			GDELevelData newLevel = FindLevel(new POLMapLevelInfo(0, 0));
			newLevel.state = POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.UNLOCKED);
		}
		
		CheckCharacterData();
		CheckGiftData();
		CheckItemsData();
		
		
		playerData.skins[0].owned = true;
		if (playerData.challengeLevels.Count == 0) {
			FindChallengeLevel(0);
		}
		
		playerData.skins[0].owned = true;
		if (playerData.skills.Count == 0) {
			ResetSkills();
		}
		
		if (playerData.tree == null) {
		 	playerData.tree = new GDETreeDataData("tree_data");
		}
		
		if (playerData.tree.currentFruits == null) {
			
			List<int> emptyFruits = new List<int>();
			emptyFruits.Add(0);
			emptyFruits.Add(0);
			emptyFruits.Add(0);
			playerData.tree.currentFruits = emptyFruits;
			playerData.tree.Set_currentFruits();
		}
	}
	
	public bool IsAdsAvailable(string adId) {
		
		if (DEBUG_HIDE_ALL_ADS == true) {
			return false;
		}
		
		return AggregationAdsSDK.AggregationVideoAd.IsAvailable(adId);
	}
	
	void Update() {
		
	}
	
	public bool IsSceneLocked(int sceneIndex) {
		
		if (debug_OPEN_ALL_LEVELS) {
			return false;
		}
		
		int rootIndex = sceneIndex * MaxNumberOfLevelsPerScene();
		
		GDELevelData firstLevel = FindLevel(new POLMapLevelInfo(rootIndex, 0));
		
		if (firstLevel.state != POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.LOCKED)) {
			return false;
		}
		
		return true;
	}

	
	public int MaxNumberOfLevelsPerScene() {
		return 100;
	}
	
	public int GetLevelScene(int lv) {
		
		return Math.Max((lv -1 ) / MaxNumberOfLevelsPerScene(), 0);
	}
	
	public int GetLastLevelIndexInScene(int sceneIndex) {
		int result = 1;
		int min = sceneIndex * MaxNumberOfLevelsPerScene();
		int max = (sceneIndex + 1) * MaxNumberOfLevelsPerScene();
		
		for (int i = 0; i < playerData.levels.Count; i++) {
			GDELevelData level = playerData.levels[i];
			
			if (level.registered && level.rootIndex >= min && level.rootIndex < max) {
				
				if (level.rootIndex > result) {
					result = level.rootIndex;
				}
			}
		}
		
		return result;
	}
	

	
	public string GetSceneNameLocalized(int sceneIndex) {
		
		return GetTranslation(sceneNames[sceneIndex]);
	}
	
	public void UpdateMusicAndSoundState() {
		if (settingsData.musicOn) {
			audioManager.audioSource.volume = 0.8f;
		}
		else {
			audioManager.audioSource.volume = 0;
		}
		
		if (settingsData.soundOn) {
			AudioListener.volume = 1;
		}
		else {
			AudioListener.volume = 0;
		}
	}

	public static string GetTranslation(string key) {
		string translation = ScriptLocalization.Get(key);
		if (translation.Length == 0) {
			translation = key;
		}
		return translation;
	}
	
	public int GetMaxEnergyNum() {
		
		if (POLGameManager.Instance.DEBUG_UNLIMITED_ENERGY == true) {
			return 30;
		}
		
		return 15 + GetAddEnergy();
	}
	
	public void BuySomething(string itemName, int price, Action successCallback) {
		if (playerData.numberOfLightBottle >= price) {
			POLPopoutController.CreatePopoutAlert(GetTranslation("Purchase") + " " + itemName, String.Format(GetTranslation("DO_YOU_WANT_TO_BUY_FOR"), price), POLPopoutController.PopoutWindowAlertType.ConfrimOrCancel, delegate( POLPopoutController popoutController, POLPopoutController.PopoutWindowAlertActionType actionType) {
                if (actionType == POLPopoutController.PopoutWindowAlertActionType.OnConfirm) {
                    playerData.numberOfLightBottle -= price;
                    NotificationCenter.DefaultCenter.PostNotification(this, "CoinsNumberChanged");
                    successCallback();
                }
        });
		}
		else {
			POLGameManager.Instance.POLCurrencyNotEnoughAlert();
		}
	}
	

	public GDELevelData FindLevel(POLMapLevelInfo info) {
		
		GDELevelData result = null;
		
		for (int i = 0; i < playerData.levels.Count; i++) {
			GDELevelData li = playerData.levels[i];
			
			if (li.rootIndex == info.rootIndex && li.subIndex == info.subIndex) {
				result = li;
			}
		}
		
		if (result == null) {
			GDELevelData newLevel = new GDELevelData("lv_" + info.rootIndex + "_" + info.subIndex);
			newLevel.rootIndex = info.rootIndex;
			newLevel.subIndex = info.subIndex;
			
			newLevel.state = POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.LOCKED);
			
			playerData.levels.Add(newLevel);
			playerData.Set_levels();
			
			result = newLevel;
		}
		return result;
	}
	
	public GDEChallengeLevelData FindChallengeLevel(int index) {
		
		GDEChallengeLevelData result = null;
		
		for (int i = 0; i < playerData.challengeLevels.Count; i++) {
			GDEChallengeLevelData li = playerData.challengeLevels[i];
			
			if (li.index == index) {
				result = li;
			}
		}
		
		if (result == null) {
			GDEChallengeLevelData newLevel = new GDEChallengeLevelData("ENDLESS" + index);
			newLevel.index = index;
			
			newLevel.state = -1;
			newLevel.bestStep = 0;
			newLevel.lastStep = 0;
			
			playerData.challengeLevels.Add(newLevel);
			playerData.Set_challengeLevels();
			
			result = newLevel;
		}
		return result;
	}
	
	public bool isLevelUnlocked(int rootIndex, int subIndex) {
		POLMapLevelInfo lev = new POLMapLevelInfo(rootIndex, subIndex);
		GDELevelData data2 = FindLevel(lev);
		
		bool levelIsUnlocked = false;
		if(data2.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.FINISHED)||
			data2.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.UNLOCKED)) {
			levelIsUnlocked = true;
		}
		
		return levelIsUnlocked;
	}
	
	public int GetFinishedLevelNumber() {
		int maxv = 0;
		for (int i = 0; i < playerData.levels.Count; i++) {
			GDELevelData data2 = playerData.levels[i];
			
			if (data2.registered && data2.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.FINISHED)) {
				maxv ++;
			}
		}
		
		return maxv;
	}
	
	public int GetMaxStarNumForScene(int index) {
		
		int min = 0 + MaxNumberOfLevelsPerScene() * index;
		int max  = GetLastLevelIndexInScene(index);
		
		int getmax = 0;
		for (int i = 0; i < playerData.levels.Count; i++) {
			GDELevelData data2 = playerData.levels[i];
			if (data2.registered && data2.rootIndex <= max && data2.rootIndex >= min) {
				getmax += 3;
			}
		}
		
		if (getmax == 0) {
			switch(index)
			{
			case 0 : 
				getmax = 60 ;
			break;
			case 1 :
				getmax = 90;
			break;
			case 2 :
				getmax = 90;
			break;
			case 3 :
				getmax = 60;
			break;
			default : break;
			}
		}
		
		return getmax;
	}
	
	public int GetCurrentStarNumForScene(int index) {
		
		int min = 0 + MaxNumberOfLevelsPerScene() * index;
		int max  = GetLastLevelIndexInScene(index);
		
		int getmax = 0;
		for (int i = 0; i < playerData.levels.Count; i++) {
			GDELevelData data2 = playerData.levels[i];
			if (data2.registered && data2.rootIndex <= max && data2.rootIndex >= min) {
				getmax += data2.starNum;
			}
		}
		

		return getmax;
	}
	
	public int GetAllStarNumForScene() {
		
		int getmax = 0;
		for (int i = 0; i < playerData.levels.Count; i++) {
			GDELevelData data2 = playerData.levels[i];
			if (data2.registered) {
				getmax += data2.starNum;
			}
		}
		
		return getmax;
	}
	
	public int GetStarRequireForScene(int index) {
		
		int getmax = 0;
		if (index == 1) {
			getmax = 45;
		}
		else if (index == 2) {
			getmax = 130;
		}
		else if (index == 3) {
			getmax = 220;
		}
		return getmax;
	}
	
	public bool isLevelFinished(int rootIndex, int subIndex) {
		
		POLMapLevelInfo lev = new POLMapLevelInfo(rootIndex, subIndex);
		GDELevelData data2 = FindLevel(lev);
		
		bool levelIsUnlocked = false;
		if(data2.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.FINISHED)){
			levelIsUnlocked = true;
		}
		
		if (data2.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.PENDING_ENTER_MAP_TO_FINISH)) {
			levelIsUnlocked = true;
		}
		
		return levelIsUnlocked;
	}
	
	public void SetCurrentLevel(POLMapLevelInfo lv) {
		if (POLGameManager.Instance.isChris == true) {
			return;
		}

		playerData.lastOpenLevel = FindLevel(new POLMapLevelInfo(lv.rootIndex, lv.subIndex));
	}
	
	public GDELevelData GetCurrentLevel() {
		if (POLGameManager.Instance.isChris == true) {
			
			GDELevelData returnLevel;
			
			if (enterChrisLevelIndex >= 900 && enterChrisLevelIndex <= 914) {
				returnLevel = FindLevel(new POLMapLevelInfo(enterChrisLevelIndex, 0));
			}
			else {
				returnLevel = FindLevel(new POLMapLevelInfo(900, 0));
				
				
				GDELevelData dd;
				
				for (int i = 0; i < playerData.levels.Count; i++) {
					dd = playerData.levels[i];
					if (dd.rootIndex >= 900 && dd.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.FINISHED) && dd.rootIndex > returnLevel.rootIndex) {
						returnLevel = dd;
					}
				}
			}
			
			
			return returnLevel;
		}
		
		return playerData.lastOpenLevel;
	}
	
	
	public void SetItemOwnIfNotExistThenAddNew(string name, bool own) {
		bool isExist = false;
		foreach (GDEItemData item in playerData.items) {
			if (item.name == name) {
				item.owned = own;
				isExist = true;
			}
		}
		
		if (isExist == false) {
			GDEItemData itt = new GDEItemData(name);
			itt.owned = own;
			itt.name = name;
			playerData.items.Add(itt);
		}
		playerData.Set_items();
	}
	
	public GDEItemData GetItem(string name) {
		
		foreach (GDEItemData skill in playerData.items) {
			if(skill.name.Equals(name)) {
				return skill;
			}
		}
		return null;
	}
	
	public void AddGameObjectIDStateIfHasThenOveride(string id, string state) {
		
		bool exist = false;
		foreach (GDEGameObjectStateRecordData obj in playerData.gameObjects) {
			if (obj.id == id) {
				obj.state = state;
				exist = true;
				break;
			}
		}
		
		if (exist == false) {
			GDEGameObjectStateRecordData newRoute = new GDEGameObjectStateRecordData(id);
			newRoute.id = id;
			newRoute.state = state;
			playerData.gameObjects.Add(newRoute);
		}
		
		playerData.Set_gameObjects();
		playerData.SaveToDict();
	}
	
	public string GetGameObjectIDState(string id) {
		foreach (GDEGameObjectStateRecordData obj in playerData.gameObjects) {
			if (obj.id == id) {
				return obj.state;
			}
		}
		return "";
	}
	
	public GDEGameObjectStateRecordData GetGameObjectById(string id) {
		
		foreach (GDEGameObjectStateRecordData obj in playerData.gameObjects) {
			if (obj.id == id) {
				return obj;
			}
		}
		return null;
	}
	
	public GDESkillData GetSkill(string name) {
		
		foreach (GDESkillData skill in playerData.skills) {
			if(skill.name == name) {
				return skill;
			}
		}
		return null;
	}
	
	public GDECharacterSkinData GetSkin(string name) {
		
		foreach (GDECharacterSkinData skill in playerData.skins) {
			if(skill.name == name) {
				return skill;
			}
		}
		return null;
	}
	
	
	
	public void ResetItems() {
		playerData.items.Clear();
		playerData.Set_items();
		
		bool owned = false;
		
		string ss = "Hat";
		GDEItemData itt = new GDEItemData(ss);
		itt.owned = owned;
		itt.name = ss;
		itt.isNew = true;
		itt.des = ss + "_des";
		itt.price = 0;
		playerData.items.Add(itt);
		
		
		string cee = "Pocket Watch";
		GDEItemData its = new GDEItemData(cee);
		its.owned = owned;
		its.name = cee;
		its.des = "PocketWatch" + "_des";
		its.price = 0;
		playerData.items.Add(its);
		

		string sss = "Smoke Tube";
		GDEItemData isss = new GDEItemData(sss);
		isss.owned = owned;
		isss.name = sss;
		isss.des = "SmokeTube" + "_des";
		isss.price = 0;
		playerData.items.Add(isss);
		

		string hh = "Gloves";
		GDEItemData ith = new GDEItemData(hh);
		ith.owned = owned;
		ith.name = hh;
		ith.des = "Gloves" + "_des";
		ith.price = 0;
		playerData.items.Add(ith);
		

		string ll = "Glasses";
		GDEItemData itl = new GDEItemData(ll);
		itl.owned = owned;
		itl.name = ll;
		itl.des = ll + "_des";
		itl.price = 0;
		playerData.items.Add(itl);
		

		string bb = "Book";
		GDEItemData itb = new GDEItemData(bb);
		itb.owned = owned;
		itb.name = bb;
		itb.des = bb + "_des";
		itb.price = 0;
		playerData.items.Add(itb);
		

		string bbg = "Bag";
		GDEItemData itbg = new GDEItemData(bbg);
		itbg.owned = owned;
		itbg.name = bbg;
		itbg.des = bbg + "_des";
		itbg.price = 0;
		playerData.items.Add(itbg);
		

		string sll = "Scarf";
		GDEItemData itsl = new GDEItemData(sll);
		itsl.owned = owned;
		itsl.name = sll;
		itsl.des = sll + "_des";
		itsl.price = 0;
		playerData.items.Add(itsl);

		string brr = "Bear";
		GDEItemData itbr = new GDEItemData(brr);
		itbr.owned = owned;
		itbr.name = brr;
		itbr.des = brr + "_des";
		itbr.price = 0;
		playerData.items.Add(itbr);
		

		string ccr = "Crystal";
		GDEItemData itcr = new GDEItemData(ccr);
		itcr.owned = owned;
		itcr.name = ccr;
		itcr.des = ccr + "_des";
		itcr.price = 0;
		playerData.items.Add(itcr);
		

		string crr = "ToyCar";
		GDEItemData itrr = new GDEItemData(crr);
		itrr.owned = owned;
		itrr.name = crr;
		itrr.des = crr + "_des";
		itrr.price = 0;
		playerData.items.Add(itrr);
		
		string bss = "Bottle";
		GDEItemData itbss = new GDEItemData(bss);
		itbss.owned = owned;
		itbss.name = bss;
		itbss.des = bss + "_des";
		itbss.price = 0;
		playerData.items.Add(itbss);
		
		string bggs = "Crane";
		GDEItemData itbggs = new GDEItemData(bggs);
		itbggs.owned = owned;
		itbggs.name = bggs;
		itbggs.des = bggs + "_des";
		itbggs.price = 0;
		playerData.items.Add(itbggs);
		
		string fctf = "Feather";
		GDEItemData fff = new GDEItemData(fctf);
		fff.owned = owned;
		fff.name = fctf;
		fff.des = fctf + "_des";
		fff.price = 0;
		playerData.items.Add(fff);
		
		string badg = "Badge";
		GDEItemData itbsg = new GDEItemData(badg);
		itbsg.owned = owned;
		itbsg.name = badg;
		itbsg.des = badg + "_des";
		itbsg.price = 0;
		playerData.items.Add(itbsg);
		
		string es = "Teapot";
		GDEItemData itts = new GDEItemData(es);
		itts.owned = owned;
		itts.name = es;
		itts.des = es + "_des";
		itts.price = 0;
		playerData.items.Add(itts);
		
		string gs = "Mushroom";
		GDEItemData itts0 = new GDEItemData(gs);
		itts0.owned = owned;
		itts0.name = gs;
		itts0.des = gs + "_des";
		itts0.price = 0;
		playerData.items.Add(itts0);
		
		string hps = "Coin";
		GDEItemData itcc0 = new GDEItemData(hps);
		itcc0.owned = owned;
		itcc0.name = hps;
		itcc0.des = hps + "_des";
		itcc0.price = 0;
		playerData.items.Add(itcc0);
		
		string isss0 = "Key";
		GDEItemData itsd = new GDEItemData(isss0);
		itsd.owned = owned;
		itsd.name = isss0;
		itsd.des = isss0 + "_des";
		itsd.price = 0;
		playerData.items.Add(itsd);
		
		
		string iss0 = "Cup";
		GDEItemData itts02 = new GDEItemData(iss0);
		itts02.owned = owned;
		itts02.name = iss0;
		itts02.des = iss0 + "_des";
		itts02.price = 0;
		playerData.items.Add(itts02);
		
		// NEW ITEMS 2015.12.7
		
		string dgfgf = "CDBOX";
		GDEItemData erere = new GDEItemData(dgfgf);
		erere.owned = owned;
		erere.name = dgfgf;
		erere.des = dgfgf + "_des";
		erere.price = 0;
		playerData.items.Add(erere);
		
		string dgfgf2 = "HANDBAG";
		GDEItemData erere2 = new GDEItemData(dgfgf2);
		erere2.owned = owned;
		erere2.name = dgfgf2;
		erere2.des = dgfgf2 + "_des";
		erere2.price = 0;
		playerData.items.Add(erere2);
		
		string dgfgf3 = "LUNCHBOX";
		GDEItemData erere3 = new GDEItemData(dgfgf3);
		erere3.owned = owned;
		erere3.name = dgfgf3;
		erere3.des = dgfgf3 + "_des";
		erere3.price = 0;
		playerData.items.Add(erere3);
		
		string dgfgf4 = "NEWSPAPER";
		GDEItemData erere4 = new GDEItemData(dgfgf4);
		erere4.owned = owned;
		erere4.name = dgfgf4;
		erere4.des = dgfgf4 + "_des";
		erere4.price = 0;
		playerData.items.Add(erere4);
		
		string dgfgf5 = "PERFUME";
		GDEItemData erere5 = new GDEItemData(dgfgf5);
		erere5.owned = owned;
		erere5.name = dgfgf5;
		erere5.des = dgfgf5 + "_des";
		erere5.price = 0;
		playerData.items.Add(erere5);
		
		string dgfgf6 = "PHOTO1";
		GDEItemData erere6 = new GDEItemData(dgfgf6);
		erere6.owned = owned;
		erere6.name = dgfgf6;
		erere6.des = dgfgf6 + "_des";
		erere6.price = 0;
		playerData.items.Add(erere6);
		
		string dgfgf7 = "PHOTO2";
		GDEItemData erere7 = new GDEItemData(dgfgf7);
		erere7.owned = owned;
		erere7.name = dgfgf7;
		erere7.des = dgfgf7 + "_des";
		erere7.price = 0;
		playerData.items.Add(erere7);
		
		string dgfgf8 = "REDWINE";
		GDEItemData erere8 = new GDEItemData(dgfgf8);
		erere8.owned = owned;
		erere8.name = dgfgf8;
		erere8.des = dgfgf8 + "_des";
		erere8.price = 0;
		playerData.items.Add(erere8);
		
		string dgfgf9 = "RING";
		GDEItemData erere9 = new GDEItemData(dgfgf9);
		erere9.owned = owned;
		erere9.name = dgfgf9;
		erere9.des = dgfgf9 + "_des";
		erere9.price = 0;
		playerData.items.Add(erere9);
		
		string dgfgf0 = "DBOTTLE";
		GDEItemData erere0 = new GDEItemData(dgfgf0);
		erere0.owned = owned;
		erere0.name = dgfgf0;
		erere0.des = dgfgf0 + "_des";
		erere0.price = 0;
		playerData.items.Add(erere0);
		
		playerData.Set_items();
	}
	
	public void ResetSkills() {
		playerData.skills.Clear();
		playerData.Set_skills();
		
		string hp = "HP1";
		GDESkillData hpSkill1 = new GDESkillData(hp);
		hpSkill1.owned = false;
		hpSkill1.name = hp;
		hpSkill1.des = "HP1_des";
		hpSkill1.price = 20;
		playerData.skills.Add(hpSkill1);
		
		string hp2 = "HP2";
		GDESkillData hpSkill2 = new GDESkillData(hp2);
		hpSkill2.owned = false;
		hpSkill2.name = hp2;
		hpSkill2.des = "HP2_des";
		hpSkill2.price = 100;
		playerData.skills.Add(hpSkill2);
		
		string hp3 = "HP3";
		GDESkillData hpSkill3 = new GDESkillData(hp3);
		hpSkill3.owned = false;
		hpSkill3.name = hp3;
		hpSkill3.des = "HP3_des";
		hpSkill3.price = 300;
		playerData.skills.Add(hpSkill3);
		
		string hp4 = "HP4";
		GDESkillData hpSkill4 = new GDESkillData(hp4);
		hpSkill4.owned = false;
		hpSkill4.des = "HP4_des";
		hpSkill4.name = hp4;
		hpSkill4.price = 500;
		hpSkill4.currency2 = 0;
		playerData.skills.Add(hpSkill4);
		
		string hp5 = "HP5";
		GDESkillData hphpSkill4 = new GDESkillData(hp5);
		hphpSkill4.owned = false;
		hphpSkill4.des = "HP5_des";
		hphpSkill4.name = hp5;
		hphpSkill4.price = 1000;
		hphpSkill4.currency2 = 0;
		playerData.skills.Add(hphpSkill4);
		
		
		
		
		string light1 = "LIGHT1";
		GDESkillData l1 = new GDESkillData(light1);
		l1.owned = false;
		l1.name = light1;
		l1.des = "LIGHT1_des";
		l1.price = 30;
		playerData.skills.Add(l1);
		
		string light2 = "LIGHT2";
		GDESkillData l2 = new GDESkillData(light2);
		l2.owned = false;
		l2.des = "LIGHT2_des";
		l2.name = light2;
		l2.price = 140;
		playerData.skills.Add(l2);
		
		string light3 = "LIGHT3";
		GDESkillData l3 = new GDESkillData(light3);
		l3.owned = false;
		l3.des = "LIGHT3_des";
		l3.name = light3;
		l3.price = 400;
		l3.currency2 = 0;
		playerData.skills.Add(l3);
		
		string light4 = "LIGHT4";
		GDESkillData l4 = new GDESkillData(light4);
		l4.owned = false;
		l4.des = "LIGHT4_des";
		l4.name = light4;
		l4.price = 800; 
		l4.currency2 = 0;
		playerData.skills.Add(l4);
		
		
		string time1 = "TIME1";
		GDESkillData t1 = new GDESkillData(time1);
		t1.owned = false;
		t1.name = time1;
		t1.des = "TIME1_des";
		t1.price = 150;
		t1.currency2 = 0;
		playerData.skills.Add(t1);
		
		string time2 = "TIME2";
		GDESkillData t2 = new GDESkillData(time2);
		t2.owned = false;
		t2.des = "TIME2_des";
		t2.name = time2;
		t2.price = 300;
		t2.currency2 = 0;
		playerData.skills.Add(t2);
		
		string time3 = "TIME3";
		GDESkillData t3 = new GDESkillData(time3);
		t3.owned = false;
		t3.des = "TIME3_des";
		t3.name = time3;
		t3.price = 500;
		playerData.skills.Add(t3);
		
		string time4 = "TIME4";
		GDESkillData t4 = new GDESkillData(time4);
		t4.owned = false;
		t4.des = "TIME4_des";
		t4.name = time4;
		t4.price = 700;
		playerData.skills.Add(t4);
		
		string time5 = "TIME5";
		GDESkillData t5 = new GDESkillData(time5);
		t5.owned = false;
		t5.des = "TIME5_des";
		t5.name = time5;
		t5.price = 1000;
		playerData.skills.Add(t5);
		
		playerData.Set_skills();
	}
	
	public void ResetChallegeLevels() {
		playerData.challengeLevels.Clear();
		playerData.Set_challengeLevels();
		
		string hp = "ENDLESS1";
		GDEChallengeLevelData lv = new GDEChallengeLevelData(hp);
		lv.index = 0;
		lv.state = -1;
		lv.bestStep = 0;
		lv.lastStep = 0;
		playerData.challengeLevels.Add(lv);
		
		string hp2 = "ENDLESS2";
		GDEChallengeLevelData lv2 = new GDEChallengeLevelData(hp2);
		lv2.index = 1;
		lv2.state = -1;
		lv2.bestStep = 0;
		lv2.lastStep = 0;
		playerData.challengeLevels.Add(lv2);
		
		string hp3 = "ENDLESS3";
		GDEChallengeLevelData lv3 = new GDEChallengeLevelData(hp3);
		lv3.index = 2;
		lv3.state = -1;
		lv3.bestStep = 0;
		lv3.lastStep = 0;
		playerData.challengeLevels.Add(lv3);
		
		string hp4 = "ENDLESS4";
		GDEChallengeLevelData lv4 = new GDEChallengeLevelData(hp4);
		lv4.index = 3;
		lv4.state = -1;
		lv4.bestStep = 0;
		lv4.lastStep = 0;
		playerData.challengeLevels.Add(lv4);
		
		playerData.Set_challengeLevels();
	}
	
	public void AddChrisGifts() {
		
		playerData.Set_gifts();
		
		string hp = "ChrisGIFT1";
		GDEGiftData skill = new GDEGiftData(hp);
		skill.levelIndex = 904;
		skill.state = -1;
		playerData.gifts.Add(skill);
		playerData.Set_gifts();
		
		string hp2 = "ChrisGIFT2";
		GDEGiftData skill2 = new GDEGiftData(hp2);
		skill2.levelIndex = 909;
		skill2.state = -1;
		playerData.gifts.Add(skill2);
		playerData.Set_gifts();
		
		string hp3 = "ChrisGIFT3";
		GDEGiftData skill3 = new GDEGiftData(hp3);
		skill3.levelIndex = 914;
		skill3.state = -1;
		playerData.gifts.Add(skill3);
		playerData.Set_gifts();
	}
	
	public void ResetGifts() {
		playerData.gifts.Clear();
		playerData.Set_gifts();
		
		string hp = "GIFT1";
		GDEGiftData skill = new GDEGiftData(hp);
		skill.levelIndex = 3;
		skill.state = -1;
		playerData.gifts.Add(skill);
		
		string hp2 = "GIFT2";
		GDEGiftData skill2 = new GDEGiftData(hp2);
		skill2.levelIndex = 5;
		skill2.state = -1;
		playerData.gifts.Add(skill2);
		
		string hp3 = "GIFT3";
		GDEGiftData skill3 = new GDEGiftData(hp3);
		skill3.levelIndex = 8;
		skill3.state = -1;
		playerData.gifts.Add(skill3);
		
		string hp4 = "GIFT4";
		GDEGiftData skill4 = new GDEGiftData(hp4);
		skill4.levelIndex = 102;
		skill4.state = -1;
		playerData.gifts.Add(skill4);
		
		string hp5 = "GIFT5";
		GDEGiftData skill5 = new GDEGiftData(hp5);
		skill5.levelIndex = 104;
		skill5.state = -1;
		playerData.gifts.Add(skill5);
		
		string hp6 = "GIFT6";
		GDEGiftData skill6 = new GDEGiftData(hp6);
		skill6.levelIndex = 107;
		skill6.state = -1;
		playerData.gifts.Add(skill6);
		
		string hp7 = "GIFT7";
		GDEGiftData skill7 = new GDEGiftData(hp7);
		skill7.levelIndex = 110;
		skill7.state = -1;
		playerData.gifts.Add(skill7);
		
		string hp8 = "GIFT8";
		GDEGiftData skill8 = new GDEGiftData(hp8);
		skill8.levelIndex = 111;
		skill8.state = -1;
		playerData.gifts.Add(skill8);
		
		string hp9 = "GIFT9";
		GDEGiftData skill9 = new GDEGiftData(hp9);
		skill9.levelIndex = 114;
		skill9.state = -1;
		playerData.gifts.Add(skill9);
		
		string hp0 = "GIFT10";
		GDEGiftData skill0 = new GDEGiftData(hp0);
		skill0.levelIndex = 116;
		skill0.state = -1;
		playerData.gifts.Add(skill0);
		
		string hp11 = "GIFT11";
		GDEGiftData skill11 = new GDEGiftData(hp11);
		skill11.levelIndex = 204;
		skill11.state = -1;
		playerData.gifts.Add(skill11);
		
		string hp12 = "GIFT12";
		GDEGiftData skill12 = new GDEGiftData(hp12);
		skill12.levelIndex = 209;
		skill12.state = -1;
		playerData.gifts.Add(skill12);
		
		string hp13 = "GIFT13";
		GDEGiftData skill13 = new GDEGiftData(hp13);
		skill13.levelIndex = 212;
		skill13.state = -1;
		playerData.gifts.Add(skill13);
		
		string hp14 = "GIFT14";
		GDEGiftData skill14 = new GDEGiftData(hp14);
		skill14.levelIndex = 214;
		skill14.state = -1;
		playerData.gifts.Add(skill14);
		
		string hp15 = "GIFT15";
		GDEGiftData skill15 = new GDEGiftData(hp15);
		skill15.levelIndex = 215;
		skill15.state = -1;
		playerData.gifts.Add(skill15);
		
		string hp16 = "GIFT16";
		GDEGiftData skill16 = new GDEGiftData(hp16);
		skill16.levelIndex = 302;
		skill16.state = -1;
		playerData.gifts.Add(skill16);
		
		
		string hp17 = "GIFT17";
		GDEGiftData skill17 = new GDEGiftData(hp17);
		skill17.levelIndex = 305;
		skill17.state = -1;
		playerData.gifts.Add(skill17);
		
		string hp18 = "GIFT18";
		GDEGiftData skill18 = new GDEGiftData(hp18);
		skill18.levelIndex = 306;
		skill18.state = -1;
		playerData.gifts.Add(skill18);
		
		string hp19 = "GIFT19";
		GDEGiftData skill19 = new GDEGiftData(hp19);
		skill19.levelIndex = 309;
		skill19.state = -1;
		playerData.gifts.Add(skill19);
		
		string hp20 = "GIFT20";
		GDEGiftData skill20 = new GDEGiftData(hp20);
		skill20.levelIndex = 312;
		skill20.state = -1;
		playerData.gifts.Add(skill20);
		

		
		playerData.Set_gifts();
	}
	
	public static void MLog(string s) {
		print(s);
	}
	
	
	// return add fruit num
	public int RefreshAddFruit() {
		int maxFruitNum = POLGameDataCenter.GetMaxFruitNum(POLGameManager.Instance.playerData.tree.level);
		
		if (playerData.tree.currentGrowNum >= maxFruitNum || TREE_GetEmptyFruitPos() == -1) {
			return 0;
		}
		
		
		int lastRewardTime = playerData.tree.lastRewardTime;
		
		int currentTime = ROHelper.MyTime();

		
		int intervalSec = POLGameDataCenter.GetFruitGenIntervalInSeconds(playerData.tree.level);
		
		int fruitNum = (currentTime - lastRewardTime) / intervalSec ;
		
		int remainTimeSec = (currentTime - lastRewardTime) % intervalSec ;
		
		if (fruitNum >= 1) {
			playerData.tree.lastRewardTime = currentTime - remainTimeSec;
			 
			while (playerData.tree.currentFruits.Count < maxFruitNum) {
				
				playerData.tree.currentFruits.Add(0);
			}
			
			int fruitNumTemp = 0;
			
			for (int i = 0; i < playerData.tree.currentFruits.Count; i ++) {
				
				int fV = playerData.tree.currentFruits[i];
				
				if (fV == 0 && fruitNumTemp < fruitNum) {
					playerData.tree.currentFruits[i] = 1;
					fruitNumTemp ++;
				}
				
			}
			
			if (fruitNumTemp > 0) {
				playerData.tree.currentGrowNum += fruitNumTemp;
				playerData.tree.Set_currentFruits();
			}

			return fruitNumTemp;
		}
		
		return 0;
	}
	
	public int TREE_GetEmptyFruitPos () {
		
		int maxFruitNum = POLGameDataCenter.GetMaxFruitNum(POLGameManager.Instance.playerData.tree.level);
		
		for (int i = 0; i < playerData.tree.currentFruits.Count; i ++) {
				
				int fV = playerData.tree.currentFruits[i];
				
				if (fV == 0 && i < maxFruitNum) {
					return i;
				}
				
		}
		
		return -1;
	}
	
	
	public int NextFruitTime() {
		int lastRewardTime = playerData.tree.lastRewardTime;
		int currentTime = ROHelper.MyTime();
		
		int intervalSec = POLGameDataCenter.GetFruitGenIntervalInSeconds(playerData.tree.level);
		int remainTimeSec = intervalSec - (currentTime - lastRewardTime) % intervalSec ;
		
		return remainTimeSec;
	}
	
	public int GetAddEnergy() {
		
		if (POLGameManager.Instance.characterListResult == null) {
			CheckCharacterData();
		}
		
		int tt = 0;
		for (int i = 0; i < POLGameManager.Instance.characterListResult.Count; i ++) {
			
			GDECharacterSkinData itm = playerData.skins[i];
			
			if (itm.skillType != null && itm.skillType.Contains("energy") && itm.owned) {
				tt += 1;
			}
		}
		
		return tt;
	}
	
	void OnGetSubscriptionFail()
	{
		
		
		POLGameDataCenter.SetLocalDataIsSubscribed(false);

		Debug.Log(string.Format ("SDK:subscribe pol2.subscribe failed"));
		
		DeleteEvent();
	}

	void OnGetSubscriptionSuccess(SubscriptionInfoList list)
	{
	
		bool hasSubInList = false;
		
		for(int i = 0; i < list.SubscriptionInfos.Length; i++)
		{
			SubscriptionInfo info = list.SubscriptionInfos[i];
			
			if (info.ProductID.Equals("pol2.subscribe"))
			{
				hasSubInList = true;
				break;
			}
		}
		
		if (hasSubInList == true)
		{
			POLGameDataCenter.SetLocalDataIsSubscribed(true);
			
			POLGameManager.Instance.isSubscribed = true;
			
			if (POLMapUIController.Instance != null)
			{
				POLMapUIController.Instance.RefreshSubscribeStatus();
			}

			
			Debug.Log (string.Format ("SDK:subscribe pol2.subscribe done"));
			DeleteEvent();	
		}
		else
		{
			OnGetSubscriptionFail();
		}
	}
	void DeleteEvent()
	{
	}
	
	public void RestorePurchases()
	{
		if(isRestoringPurchases==false)
		{
			
			isRestoringPurchases=true;
		}
	}
	
	public void CheckCharacterData() {
		
		TextAsset csvLocalizations = (TextAsset) Resources.Load("Data/characters");	
		
		List<string[]> result = LocalizationReader.ReadCSV(csvLocalizations.text);
	
		characterListResult = ROHelper.ConvertCsvListToDictWithAttributes(result);
		
		while (playerData.skins.Count < characterListResult.Count) {
			
			string itemName = "" + playerData.skins.Count + "CHARACTER_SKIN";
			GDECharacterSkinData itt = new GDECharacterSkinData(itemName);
			
			playerData.skins.Add(itt);
		}
		
		playerData.Set_skins();

		
		for (int i = 0; i < characterListResult.Count; i ++) {
			
			var dict = characterListResult[i];
			
			GDECharacterSkinData itt1 = playerData.skins[i];
			
			POLGameDataCenter.ParseCharacterData(dict, itt1);
		}
		
		playerData.Set_skins();
	}
	
	public GDEGiftData FindGift(int index) {
		for (int i = 0; i < POLGameManager.Instance.playerData.gifts.Count; i++) {
			if (POLGameManager.Instance.playerData.gifts[i].levelIndex == index) {
				return POLGameManager.Instance.playerData.gifts[i];
			}
		}
		
		return null;
	}
	
	public void CheckGiftData() {
		
		TextAsset csvLocalizations = (TextAsset) Resources.Load("Data/giftbox");	
		
		List<string[]> result = LocalizationReader.ReadCSV(csvLocalizations.text);
	
		List<Dictionary<string,string>> giftResult = ROHelper.ConvertCsvListToDictWithAttributes(result);
		
		bool needToSave = false;
		
		for (int i = 0; i < giftResult.Count; i ++) {
			
			var dict = giftResult[i];
			
			int levelIndex = ROHelper.ParseInt(dict["levelIndex"]);
			
			GDEGiftData exter = null;
			
			exter = FindGift(levelIndex);
			
			if (exter == null) {
				GDEGiftData newGift = new GDEGiftData("GIFT" + levelIndex);
				newGift.levelIndex = levelIndex;
				newGift.state = -1;
				
				playerData.gifts.Add(newGift);
				
				needToSave = true;
			}
		}
		
		if (needToSave == true) {
			playerData.Set_gifts();
		}
	}
	
	public void CheckItemsData() {
		
		TextAsset csvLocalizations = (TextAsset) Resources.Load("Data/items");	
		
		List<string[]> result = LocalizationReader.ReadCSV(csvLocalizations.text);
	
	itemsListResult = ROHelper.ConvertCsvListToDictWithAttributes(result);
		
		bool needToSave = false;
		
		for (int i = 0; i < itemsListResult.Count; i ++) {
			
			var dict = itemsListResult[i];
			
			string name = dict["name"];
			
			GDEItemData exter = null;
			
			exter = GetItem(name);
			
			if (exter == null) {
				exter = new GDEItemData("ITEM_" + name);
				exter.owned = false;
				exter.name = name;
				exter.isNew = false;
				exter.des = dict["des"];
				
				playerData.items.Add(exter);
				
				needToSave = true;
			}
		}
		
		if (needToSave == true) {
			playerData.Set_items();
		}
	}
	
}
