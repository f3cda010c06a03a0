/*
 * Keeps the player and settings records in one singleton and answers most gameplay questions from
 * them: which levels are unlocked or finished, star totals per scene, energy regeneration, daily
 * light rewards, fruit tree growth, and item, skill, skin and gift lookups. Awake starts the GDE
 * data store and builds or tops up the records through SetupDatas. Start then restores the
 * subscription flag, starts the music, picks the localization language, loads the level JSON and
 * begins a once-per-second energy tick that posts 'EnergyTimeChanged'. Timers keep their last
 * reward times either in PlayerPrefs keys or in the tree record, and each refresh credits only
 * whole elapsed intervals. Lookups such as FindLevel and FindChallengeLevel create and save a
 * record when none matches, so they never return null.
 */
using UnityEngine;
using System.Collections;
using GameDataEditor;

using System.Collections.Generic;
using I2.Loc;
using I2.Loc.SimpleJSON;

using System;
using Fungus;
using Prime31;

/// <summary>
/// Awake and Start do their setup only when this component is the Instance, so any other copy skips
/// initialisation.
/// </summary>
public class POLGameManager : PersistentSingleton<POLGameManager> {
	
	/// <summary>
	/// Player record loaded in SetupDatas under the key 'playerData'; the methods below read and
	/// change its lists (levels, skins, items, skills, gifts, challenge levels, tree) and call its
	/// Set_ methods to store changes.
	/// </summary>
	public GDEPlayerDataData playerData;
	
	/// <summary>
	/// Settings record loaded in SetupDatas; UpdateMusicAndSoundState reads its musicOn and soundOn
	/// flags.
	/// </summary>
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
	
	/// <summary>
	/// When set, IsSceneLocked reports every scene as open. NonSerialized keeps Unity from storing
	/// it with the object, so it starts from the field initializer.
	/// </summary>
	[System.NonSerialized]
	public bool debug_OPEN_ALL_LEVELS;
	
	[System.NonSerialized]
	public bool useEnergy = true;
	
	/// <summary>
	/// Set by CheckRewardLightsAndReturnRemainTime to 50, or to 100 with LIGHT4 owned, once a full
	/// day has passed; this class only writes it.
	/// </summary>
	public int lightToReward;
	
	/// <summary>
	/// Seconds per regenerated energy point. Start lowers it to 60 for subscribers, which also
	/// halves the full-energy countdown in OnApplicationPause, for example 3 missing points at 60 s
	/// is 180 s instead of 360 s.
	/// </summary>
	int timeToRecoverEnergy = 120; // every 120s get 1 energy
	
	public bool hasShownHealthPopInChina;
	
	/// <summary>
	/// Filled by SetupMusicSource from the instantiated bgm prefab. UpdateMusicAndSoundState
	/// dereferences it, so SetupMusicSource has to run first, as Start orders it.
	/// </summary>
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
	/// <summary>
	/// When set, GetMaxEnergyNum returns a fixed 30 instead of 15 plus skin bonuses.
	/// </summary>
	[System.NonSerialized]
	public bool DEBUG_UNLIMITED_ENERGY;
	
	/// <summary>
	/// Private and initialised to false; when true, IsAdsAvailable reports no ad without asking the
	/// ad SDK.
	/// </summary>
	private bool DEBUG_HIDE_ALL_ADS = false;
	
	[System.NonSerialized]
	public bool showSubscriptionFunction = false;
	
	[System.NonSerialized]
	public bool DEBUG_showDebugButtons;
	
	[System.NonSerialized]
	public bool ENABLE_IOS_PUSH_NOTIFICATION = true;
	
	
	/// <summary>
	/// Parsed root of Map/pol2_levels, filled by LoadLevelFile2 during Start. GetLevelFileName
	/// indexes it by scene-group key or by 'root-1', so level file names can only be resolved after
	/// Start has run.
	/// </summary>
	public JSONClass levelObject;

	
	public static bool isRunningOnTVOS = false;
	public static bool tutOnTVOSHasShown = false; 
	
	public bool willShowEndGameAnimation;
	
	 string savingVersion = "cv1";

	/// <summary>
	/// Set from the locally stored subscription flag in Start and by OnGetSubscriptionSuccess;
	/// IsSubscribedMonthlyReward reports it.
	/// </summary>
	public bool isSubscribed = false;
	bool isRestoringSubscriptions;
	public bool isRestoringPurchases;
	
	/// <summary>
	/// Rows of the Data/characters CSV as header-keyed dictionaries, set by CheckCharacterData; row
	/// i is applied to playerData.skins[i].
	/// </summary>
	public List<Dictionary<string, string>> characterListResult;
	
	/// <summary>
	/// Rows of the Data/items CSV as header-keyed dictionaries, set by CheckItemsData.
	/// </summary>
	public List<Dictionary<string, string>> itemsListResult;
	
	[System.NonSerialized]
	public bool DEBUG_OPEN_ENDLESS_MODE = true;
	[System.NonSerialized]
	public bool DEBUG_changeAllStoneToStar;
	public bool isEndlessMode;
	public int sceneIndex;
	public int reviveTimes;
	public bool isOpenFromEndlessMode;
	
	/// <summary>
	/// When true, GetCurrentLevel picks a level with rootIndex 900 or above and SetCurrentLevel
	/// does nothing, so lastOpenLevel keeps the last level from the normal map.
	/// </summary>
	public bool isChris;
	public bool willShowChrisEndGameAnimation;
	public bool willShowChrisStartAnimation;
	/// <summary>
	/// -1 means no level chosen; GetCurrentLevel uses this value only when it lies in 900..914.
	/// </summary>
	public int enterChrisLevelIndex = -1;
	public static bool isChristmasContentAvailable = true;
	
	public bool isSpring = true; // used for UI changed on Nov 19
	
	//Sharing
	public bool willShareNewItem;
	public string shareItemName;
	
	/// <summary>
	/// Pairs a root and sub level index with a file name; the defaults are level 0-0 and an empty
	/// name.
	/// </summary>
	public class POLMapLevelLinkInfo
	{
		public int rootIndex = 0;
		public int subIndex = 0;
		
		public string fileName = "";
	}
	
	/// <summary>
	/// base.Awake runs before the Instance check. Only the instance then initialises the GDE store
	/// from gde_data, builds the records in SetupDatas and adds a ResourceManager. Start reads
	/// playerData and settingsData, and Unity's Awake-before-Start order makes sure they exist by
	/// then.
	/// </summary>
	void Awake() {
		
		
		base.Awake();
		if (POLGameManager.Instance == this) {
			// The store is initialised before SetupDatas, because SetupDatas constructs records
			// from it.
			GDEDataManager.Init("gde_data",false);
			SetupDatas();
		
			this.gameObject.AddComponent<ResourceManager>();
		}
	}

		
	/// <summary>
	/// Order matters here: the music source must exist before UpdateMusicAndSoundState sets its
	/// volume, energy is refreshed once before the repeating tick starts, and the level JSON is
	/// loaded here, so GetLevelFileName works only after Start.
	/// </summary>
	void Start () {
		if (POLGameManager.Instance == this) {
			// Restores the subscription state saved locally by OnGetSubscriptionSuccess or
			// OnGetSubscriptionFail.
			if (POLGameDataCenter.GetLocalDataIsSubscribed() == true)
			{
				isSubscribed = true;
			}
			
			RestoreSubscribe();
			
			
			SetupSystem();
		
			SetupMusicSource();
			
			UpdateMusicAndSoundState();
		
		
			Application.targetFrameRate = 60;
		
			
		
			// Credits the energy earned while the app was closed before the UI begins ticking.
			RefreshFreeEnergyTimerAndGetNextTimeDuration();
		
			// setup local language 
			string cc = PersistentSingleton<RONativeBridge>.Instance.CallFromUnity("systemLanguage", "");
		
			// Picks the localization language from the OS language: Chinese or ChineseSimplified
			// give Simplified, ChineseTraditional gives Traditional, and anything else gives
			// English.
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
			// A native bridge answer of 'ct' overrides whatever language the system check chose.
			if (cc == "ct") {
				LocalizationManager.CurrentLanguage = "Chinese (Traditional)";
			}
			
			// Calls UpdateEnergyTimer now and then once per second. IEUpdateEnergyTimer does the
			// same work as a coroutine but is not started here.
			InvokeRepeating("UpdateEnergyTimer", 0, 1);
			
			LoadLevelFile2();
			
			
			//check lights rewards
			CheckRewardLightsAndReturnRemainTime();
			
			// Subscribers regenerate one energy every 60 s instead of 120. The refresh at the top
			// of Start still ran with 120 s.
			if (POLGameManager.Instance.IsSubscribedMonthlyReward()) {
				timeToRecoverEnergy = 60;
			}
		}
	}
	
	public void RestoreSubscribe()
	{
		
		
	}
	
	/// <summary>
	/// On pause or resume, works out how long until energy is full and until the next fruit. The
	/// fruit time and its message are used only when that time is later and an empty fruit slot
	/// exists. It also runs the daily light check, which can set lightToReward as a side effect.
	/// </summary>
	void OnApplicationPause (bool pauseStatus) {
		
			int nextOrangeTimeSec = POLGameManager.Instance.NextFruitTime();
			
			int lightRewardTime = CheckRewardLightsAndReturnRemainTime();
			
			
			// Example: max 15 and energy 12 at 120 s per point gives 3 * 120 = 360 s.
			int remainTimeToFullEnergy = (GetMaxEnergyNum() - playerData.energy) * timeToRecoverEnergy;
			int nextTime = remainTimeToFullEnergy;
			string notificationDes = GetTranslation("NOTI_YOUR_ENERGY_IS_FULL_YOU_CAN_PLAY_NOW");
			if (nextOrangeTimeSec > remainTimeToFullEnergy && TREE_GetEmptyFruitPos() != -1) {
				nextTime = nextOrangeTimeSec;
				notificationDes = GetTranslation("YOUR_FRUIT_IS_GROWN_UP");
			}
			
			System.DateTime now = DateTime.Now;
			// Hours 5 to 17 local time add 5 hours (18000 s); any other hour adds 20 hours (72000
			// s).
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
	
	/// <summary>
	/// Counts the days left until the end of the calendar month in which the subscription time was
	/// saved. Non-subscribers get 30, and a missing or zero saved time gives 0. The saved value is
	/// read as Unix seconds on a UTC ruler, moved to the last day of that month at the same time of
	/// day, and compared with ROHelper.MyTimeWithoutTodaySeconds.
	/// </summary>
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
		
		// Example: saved on day 10 of a 31-day month gives restDays 21, so the target is day 31 at
		// the same clock time.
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
		
		// The division truncates and 1 is added, so 3.5 days left (302400 s) gives 3 + 1 = 4, and
		// exactly 3 days (259200 s) also gives 4.
		return ((newSubTimeInt - timeToday) / 86400 + 1);
	}
	
	/// <summary>
	/// Stores the current ROHelper.MyTime under the PlayerPrefs key that
	/// DaysUntilNextSubscribedMonthlyReward reads, so its count restarts from the current month.
	/// </summary>
	public void SetupTimeSubscribedMonthlyReward() {
		// Resette the last refresh time
		string subTimeString = "lastSubTimeSaveStr";
		
		int timeToday = ROHelper.MyTime();
		
		PlayerPrefs.SetInt(subTimeString, timeToday);
	}
	
	public void SetupSystem() {
	}
	
	/// <summary>
	/// Energy cost grows with the scene of the current level, where scene = rootIndex / 100: scene
	/// 0 costs 1, scenes 1 and 2 cost 2, scene 3 costs 3, and any other scene costs 1. Example:
	/// rootIndex 215 is scene 2 and costs 2. It dereferences GetCurrentLevel, so a current level
	/// must be available.
	/// </summary>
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
	
	/// <summary>
	/// Daily light reward for owners of the LIGHT2 skill. Returns -1 without that skill. Returns 0
	/// when at least 86400 s have passed since the stored time, after restarting the day and
	/// setting lightToReward. Otherwise it returns the seconds left, for example 80000 s elapsed
	/// returns 6400. GetSkill returns null for an unknown name, so LIGHT2 must be in the skill
	/// list, which ResetSkills provides.
	/// </summary>
	public int CheckRewardLightsAndReturnRemainTime() {
		
		if (POLGameManager.Instance.GetSkill("LIGHT2").owned == true) {
			
			string lastRewardTimeString = "LIGHT2_lastRewardTimeStr";
			
			int lastRewardTime = PlayerPrefs.GetInt(lastRewardTimeString, 0);
			
			// get current date
			int timeToday = ROHelper.MyTime();
			
			// The first call only records now as the start, so the first reward comes a full day
			// later.
			if (lastRewardTime == 0) {
				PlayerPrefs.SetInt (lastRewardTimeString, timeToday);
				lastRewardTime = timeToday;
			}

			
			int onedayInSec = 86400;
			if (timeToday - lastRewardTime >= onedayInSec) {
				
				// The day restarts from now rather than from the moment it became due, so time
				// beyond one day is not carried over.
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
	
	/// <summary>
	/// Maps a level position to a file name taken from levelObject. Each group holds a 'levels'
	/// array.
	/// </summary>
	public string GetLevelFileName(int rootIndex, int subIndex) {
		
		int maxNumOfLevelsPerScene = MaxNumberOfLevelsPerScene();
		
		// Root levels look in the group keyed by the first root of their scene: root 215 gives key
		// '200' and, below, index 15.
		string levelGroupKey = ((rootIndex / maxNumOfLevelsPerScene)*maxNumOfLevelsPerScene)+"";
	
		// Sub levels use the group keyed 'root-1' instead, at index subIndex-1: 215 with subIndex
		// 2 gives key '215-1' and index 1.
		if (subIndex > 0) {
			levelGroupKey = rootIndex +"-"+ 1;
		}
		
		JSONClass levelGroup = levelObject[levelGroupKey].AsObject;
		JSONArray levelFileNames = levelGroup["levels"].AsArray;
		
		if (subIndex == 0) {
			string firstFileName = levelFileNames[0];
			int fileIndex = rootIndex % maxNumOfLevelsPerScene;
			// When entry 0 has zero length, the index moves one further, so entry 0 is skipped and
			// counting starts at entry 1.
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
	
	/// <summary>
	/// True in endless mode or when the current level's rootIndex is not 0, so any level with root
	/// 0 skips the animation.
	/// </summary>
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
	

	/// <summary>
	/// Reads Map/pol2_levels from Resources, logs the whole text and parses it as a JSON object
	/// into levelObject. Resources.Load returns null for a missing asset, and reading .text on null
	/// would throw here.
	/// </summary>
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
	
	
	/// <summary>
	/// Coroutine form of UpdateEnergyTimer. It loops forever, posting the countdown each second,
	/// until Unity stops the coroutine or destroys the object.
	/// </summary>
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
	
	/// <summary>
	/// Runs every second from Start's InvokeRepeating. It refreshes energy and posts
	/// 'EnergyTimeChanged' with the seconds to the next point under the key 'next', which is 0 when
	/// energy was just added.
	/// </summary>
	public void UpdateEnergyTimer() {
		int next = POLGameManager.Instance.RefreshFreeEnergyTimerAndGetNextTimeDuration();
		Hashtable hash = new Hashtable();
		hash.Add("next", next);
		NotificationCenter.DefaultCenter.PostNotification(this, "EnergyTimeChanged" , hash);
	}

	/// <summary>
	/// Instantiates Music/bgm as a child of this object so it lives as long as the manager, then
	/// plays musicOpen on a loop. ignoreListenerVolume keeps the music independent of
	/// AudioListener.volume, which UpdateMusicAndSoundState uses for the sound setting.
	/// </summary>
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
	
	/// <summary>
	/// Posts the same notification name as UpdateEnergyTimer but without the hashtable carrying
	/// 'next'.
	/// </summary>
	public void POLSendEnergyChanged() {
		NotificationCenter.DefaultCenter.PostNotification(this, "EnergyTimeChanged");
	}
	
	public void POLSendMaxEnergyChanged() {
		NotificationCenter.DefaultCenter.PostNotification(this, "MaxEnergyChanged");
	}
	
	/// <summary>
	/// Adds lightNum to the light bottle count, posts 'CoinsNumberChanged' and shows a one-button
	/// alert with the formatted amount. The alert's callback does nothing.
	/// </summary>
	public void POLPopYouGetLightAndReward(int lightNum) {
		
		string message = String.Format(GetTranslation("YOU_GET_X_LIGHTS"), lightNum);
		
		POLGameManager.Instance.playerData.numberOfLightBottle += lightNum;
		NotificationCenter.DefaultCenter.PostNotification(this, "CoinsNumberChanged");
		
		POLPopoutController.CreatePopoutAlert(POLGameManager.GetTranslation("WOW!"), message, POLPopoutController.PopoutWindowAlertType.ConfrimMessage, delegate( POLPopoutController popoutController, POLPopoutController.PopoutWindowAlertActionType actionType) {
        }, "");
	}
	
	/// <summary>
	/// Shows a shortage message for light, or a crystal message for any other currency type. With
	/// showToBuy, a confirm/cancel alert opens the store on confirm; otherwise a plain message is
	/// shown.
	/// </summary>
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
	
	/// <summary>
	/// Erases every PlayerPrefs key, including the energy, light-reward and subscription timers,
	/// and clears the saved GDE data. The playerData held in memory is not rebuilt here.
	/// </summary>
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
		
		
		
		// A stored time of 0 is treated as a fresh install: energy is filled and the clock starts
		// now.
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
						// The stored time advances by exactly the credited intervals, so leftover
						// seconds carry over. Example: 250 s elapsed at 120 s adds 2 points and
						// moves the stored time 240 s forward, keeping 10 s. The stored time only
						// moves when points are credited.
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

	
	/// <summary>
	/// Loads the player and settings records, then makes sure the defaults exist. On a fresh save
	/// level 0-0 is unlocked. Skins, gifts and items are topped up from CSV, and challenge level 0,
	/// the skill list, a tree record and three empty fruit slots are added when missing.
	/// CheckCharacterData runs before skins[0] is used, because it creates one skin record per CSV
	/// row.
	/// </summary>
	public void SetupDatas(){
		playerData = new GDEPlayerDataData("playerData");
		settingsData = new GDESettingsData("settings");
		
		// setup level here
		if (playerData.levels.Count == 0) {
			// FindLevel creates and saves the record as LOCKED; it is then switched to UNLOCKED.
			GDELevelData newLevel = FindLevel(new POLMapLevelInfo(0, 0));
			newLevel.state = POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.UNLOCKED);
		}
		
		CheckCharacterData();
		CheckGiftData();
		CheckItemsData();
		
		
		// The first skin is marked owned on every startup.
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
		
		// Each 0 is an empty fruit slot. RefreshAddFruit sets slots to 1 and pads the list up to
		// the tree's maximum.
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
	
	/// <summary>
	/// A scene counts as locked exactly while its first level (rootIndex = scene * 100, sub 0) is
	/// LOCKED. The lookup creates a LOCKED record if none exists, so asking can add a level to the
	/// save.
	/// </summary>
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

	
	/// <summary>
	/// Fixed scene width: root indices 0-99 are scene 0, 100-199 are scene 1, and so on. The
	/// division-based helpers here depend on this value.
	/// </summary>
	public int MaxNumberOfLevelsPerScene() {
		return 100;
	}
	
	/// <summary>
	/// Takes a 1-based level number: 1..100 give 0 and 101 gives 1. 0 or negative numbers clamp to
	/// scene 0.
	/// </summary>
	public int GetLevelScene(int lv) {
		
		return Math.Max((lv -1 ) / MaxNumberOfLevelsPerScene(), 0);
	}
	
	/// <summary>
	/// Returns the highest rootIndex among registered levels in [scene * 100, scene * 100 + 100).
	/// The search starts from 1, so with no such level, or only root 0, it returns 1 for any scene.
	/// Example: scene 2 with registered roots 200..212 gives 212.
	/// </summary>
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
	

	
	/// <summary>
	/// sceneNames holds four keys, so sceneIndex must be 0..3 or the list index throws.
	/// </summary>
	public string GetSceneNameLocalized(int sceneIndex) {
		
		return GetTranslation(sceneNames[sceneIndex]);
	}
	
	/// <summary>
	/// Music volume (0.8 or 0) is set on the bgm source. The sound flag drives the global
	/// AudioListener.volume, which the music source ignores.
	/// </summary>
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

	/// <summary>
	/// Falls back to the key itself when I2 returns an empty translation, so a missing entry shows
	/// its key.
	/// </summary>
	public static string GetTranslation(string key) {
		string translation = ScriptLocalization.Get(key);
		if (translation.Length == 0) {
			translation = key;
		}
		return translation;
	}
	
	/// <summary>
	/// Base 15 plus one per owned energy skin from GetAddEnergy; two such skins give 17.
	/// </summary>
	public int GetMaxEnergyNum() {
		
		if (POLGameManager.Instance.DEBUG_UNLIMITED_ENERGY == true) {
			return 30;
		}
		
		return 15 + GetAddEnergy();
	}
	
	/// <summary>
	/// The price is deducted, 'CoinsNumberChanged' is posted and successCallback runs only after
	/// the player confirms. The balance is checked before the dialog opens, not again on confirm.
	/// With too few bottles, the light shortage alert with its store offer is shown instead.
	/// </summary>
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
	

	/// <summary>
	/// Linear search by rootIndex and subIndex; if there are duplicates, the last match wins. With
	/// no match, a LOCKED record named lv_root_sub is appended and saved, so the result is never
	/// null and the call can grow playerData.levels.
	/// </summary>
	public GDELevelData FindLevel(POLMapLevelInfo info) {
		
		GDELevelData result = null;
		
		for (int i = 0; i < playerData.levels.Count; i++) {
			GDELevelData level = playerData.levels[i];
			
			if (level.rootIndex == info.rootIndex && level.subIndex == info.subIndex) {
				result = level;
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
	
	/// <summary>
	/// Same lookup-or-create pattern for challenge levels: a missing index gets a record named
	/// ENDLESS plus the index, with state -1 and zero steps, and it is saved.
	/// </summary>
	public GDEChallengeLevelData FindChallengeLevel(int index) {
		
		GDEChallengeLevelData result = null;
		
		for (int i = 0; i < playerData.challengeLevels.Count; i++) {
			GDEChallengeLevelData level = playerData.challengeLevels[i];
			
			if (level.index == index) {
				result = level;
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
	
	/// <summary>
	/// FINISHED or UNLOCKED counts as unlocked. Any other state, including
	/// PENDING_ENTER_MAP_TO_FINISH, returns false. The lookup may create a LOCKED record.
	/// </summary>
	public bool isLevelUnlocked(int rootIndex, int subIndex) {
		POLMapLevelInfo levelInfo = new POLMapLevelInfo(rootIndex, subIndex);
		GDELevelData level = FindLevel(levelInfo);
		
		bool levelIsUnlocked = false;
		if(level.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.FINISHED)||
			level.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.UNLOCKED)) {
			levelIsUnlocked = true;
		}
		
		return levelIsUnlocked;
	}
	
	/// <summary>
	/// Counts only registered levels in the FINISHED state; PENDING_ENTER_MAP_TO_FINISH is not
	/// counted here.
	/// </summary>
	public int GetFinishedLevelNumber() {
		int finishedNum = 0;
		for (int i = 0; i < playerData.levels.Count; i++) {
			GDELevelData level = playerData.levels[i];
			
			if (level.registered && level.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.FINISHED)) {
				finishedNum ++;
			}
		}
		
		return finishedNum;
	}
	
	/// <summary>
	/// Three stars per registered level from scene * 100 up to GetLastLevelIndexInScene. Example:
	/// scene 1 with roots 100..119 registered gives 60. When none are registered, scenes 0 to 3 use
	/// the fixed defaults 60, 90, 90 and 60, and any other scene gives 0.
	/// </summary>
	public int GetMaxStarNumForScene(int index) {
		
		int min = 0 + MaxNumberOfLevelsPerScene() * index;
		int max  = GetLastLevelIndexInScene(index);
		
		int maxStars = 0;
		for (int i = 0; i < playerData.levels.Count; i++) {
			GDELevelData level = playerData.levels[i];
			if (level.registered && level.rootIndex <= max && level.rootIndex >= min) {
				maxStars += 3;
			}
		}
		
		if (maxStars == 0) {
			switch(index)
			{
			case 0 : 
				maxStars = 60 ;
			break;
			case 1 :
				maxStars = 90;
			break;
			case 2 :
				maxStars = 90;
			break;
			case 3 :
				maxStars = 60;
			break;
			default : break;
			}
		}
		
		return maxStars;
	}
	
	/// <summary>
	/// Sums starNum over the same range that GetMaxStarNumForScene uses, so the two can be compared
	/// as earned against possible.
	/// </summary>
	public int GetCurrentStarNumForScene(int index) {
		
		int min = 0 + MaxNumberOfLevelsPerScene() * index;
		int max  = GetLastLevelIndexInScene(index);
		
		int starNum = 0;
		for (int i = 0; i < playerData.levels.Count; i++) {
			GDELevelData level = playerData.levels[i];
			if (level.registered && level.rootIndex <= max && level.rootIndex >= min) {
				starNum += level.starNum;
			}
		}
		

		return starNum;
	}
	
	/// <summary>
	/// Sums starNum of every registered level, whatever its scene.
	/// </summary>
	public int GetAllStarNumForScene() {
		
		int starNum = 0;
		for (int i = 0; i < playerData.levels.Count; i++) {
			GDELevelData level = playerData.levels[i];
			if (level.registered) {
				starNum += level.starNum;
			}
		}
		
		return starNum;
	}
	
	/// <summary>
	/// Stars needed to open a scene: 45, 130 and 220 for scenes 1 to 3, and 0 for scene 0 or any
	/// other index.
	/// </summary>
	public int GetStarRequireForScene(int index) {
		
		int requiredStars = 0;
		if (index == 1) {
			requiredStars = 45;
		}
		else if (index == 2) {
			requiredStars = 130;
		}
		else if (index == 3) {
			requiredStars = 220;
		}
		return requiredStars;
	}
	
	/// <summary>
	/// Unlike isLevelUnlocked, PENDING_ENTER_MAP_TO_FINISH counts as finished here as well as
	/// FINISHED.
	/// </summary>
	public bool isLevelFinished(int rootIndex, int subIndex) {
		
		POLMapLevelInfo levelInfo = new POLMapLevelInfo(rootIndex, subIndex);
		GDELevelData level = FindLevel(levelInfo);
		
		bool levelIsFinished = false;
		if(level.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.FINISHED)){
			levelIsFinished = true;
		}
		
		if (level.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.PENDING_ENTER_MAP_TO_FINISH)) {
			levelIsFinished = true;
		}
		
		return levelIsFinished;
	}
	
	/// <summary>
	/// Ignored while isChris is true. Otherwise it stores the record, created if missing, as
	/// lastOpenLevel, which GetCurrentLevel returns.
	/// </summary>
	public void SetCurrentLevel(POLMapLevelInfo lv) {
		if (POLGameManager.Instance.isChris == true) {
			return;
		}

		playerData.lastOpenLevel = FindLevel(new POLMapLevelInfo(lv.rootIndex, lv.subIndex));
	}
	
	/// <summary>
	/// In isChris mode, it uses enterChrisLevelIndex when that is in 900..914. Otherwise it starts
	/// from level 900-0 (created if absent) and takes the highest FINISHED level with rootIndex of
	/// at least 900; for example, finished 900..903 gives 903. Outside that mode it returns
	/// lastOpenLevel.
	/// </summary>
	public GDELevelData GetCurrentLevel() {
		if (POLGameManager.Instance.isChris == true) {
			
			GDELevelData returnLevel;
			
			if (enterChrisLevelIndex >= 900 && enterChrisLevelIndex <= 914) {
				returnLevel = FindLevel(new POLMapLevelInfo(enterChrisLevelIndex, 0));
			}
			else {
				returnLevel = FindLevel(new POLMapLevelInfo(900, 0));
				
				
				GDELevelData level;
				
				for (int i = 0; i < playerData.levels.Count; i++) {
					level = playerData.levels[i];
					if (level.rootIndex >= 900 && level.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.FINISHED) && level.rootIndex > returnLevel.rootIndex) {
						returnLevel = level;
					}
				}
			}
			
			
			return returnLevel;
		}
		
		return playerData.lastOpenLevel;
	}
	
	
	/// <summary>
	/// Sets owned on every item with the name, including duplicates, or adds a new item when there
	/// is none. Set_items stores the list in both cases.
	/// </summary>
	public void SetItemOwnIfNotExistThenAddNew(string name, bool own) {
		bool isExist = false;
		foreach (GDEItemData item in playerData.items) {
			if (item.name == name) {
				item.owned = own;
				isExist = true;
			}
		}
		
		if (isExist == false) {
			GDEItemData newItem = new GDEItemData(name);
			newItem.owned = own;
			newItem.name = name;
			playerData.items.Add(newItem);
		}
		playerData.Set_items();
	}
	
	/// <summary>
	/// Returns the first item with an exactly equal name, or null.
	/// </summary>
	public GDEItemData GetItem(string name) {
		
		foreach (GDEItemData item in playerData.items) {
			if(item.name.Equals(name)) {
				return item;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Updates the state of the first record with the id or adds a new record, then stores the list
	/// and calls SaveToDict.
	/// </summary>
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
			GDEGameObjectStateRecordData newRecord = new GDEGameObjectStateRecordData(id);
			newRecord.id = id;
			newRecord.state = state;
			playerData.gameObjects.Add(newRecord);
		}
		
		playerData.Set_gameObjects();
		playerData.SaveToDict();
	}
	
	/// <summary>
	/// Returns "" for an unknown id, so callers can't tell it apart from a stored empty state.
	/// </summary>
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
	
	/// <summary>
	/// Returns null for an unknown name; CheckRewardLightsAndReturnRemainTime reads .owned on the
	/// result directly.
	/// </summary>
	public GDESkillData GetSkill(string name) {
		
		foreach (GDESkillData skill in playerData.skills) {
			if(skill.name == name) {
				return skill;
			}
		}
		return null;
	}
	
	public GDECharacterSkinData GetSkin(string name) {
		
		foreach (GDECharacterSkinData skin in playerData.skins) {
			if(skin.name == name) {
				return skin;
			}
		}
		return null;
	}
	
	
	
	/// <summary>
	/// Rebuilds the item list from scratch from a fixed set of names. Each item is unowned, costs 0
	/// and has des set to its name plus '_des'; Pocket Watch and Smoke Tube use keys without the
	/// space. Only Hat has isNew set to true. Set_items is called after clearing and again at the
	/// end.
	/// </summary>
	public void ResetItems() {
		playerData.items.Clear();
		playerData.Set_items();
		
		bool owned = false;
		
		string hatName = "Hat";
		GDEItemData hat = new GDEItemData(hatName);
		hat.owned = owned;
		hat.name = hatName;
		hat.isNew = true;
		hat.des = hatName + "_des";
		hat.price = 0;
		playerData.items.Add(hat);
		
		
		string pocketWatchName = "Pocket Watch";
		GDEItemData pocketWatch = new GDEItemData(pocketWatchName);
		pocketWatch.owned = owned;
		pocketWatch.name = pocketWatchName;
		pocketWatch.des = "PocketWatch" + "_des";
		pocketWatch.price = 0;
		playerData.items.Add(pocketWatch);
		

		string smokeTubeName = "Smoke Tube";
		GDEItemData smokeTube = new GDEItemData(smokeTubeName);
		smokeTube.owned = owned;
		smokeTube.name = smokeTubeName;
		smokeTube.des = "SmokeTube" + "_des";
		smokeTube.price = 0;
		playerData.items.Add(smokeTube);
		

		string glovesName = "Gloves";
		GDEItemData gloves = new GDEItemData(glovesName);
		gloves.owned = owned;
		gloves.name = glovesName;
		gloves.des = "Gloves" + "_des";
		gloves.price = 0;
		playerData.items.Add(gloves);
		

		string glassesName = "Glasses";
		GDEItemData glasses = new GDEItemData(glassesName);
		glasses.owned = owned;
		glasses.name = glassesName;
		glasses.des = glassesName + "_des";
		glasses.price = 0;
		playerData.items.Add(glasses);
		

		string bookName = "Book";
		GDEItemData book = new GDEItemData(bookName);
		book.owned = owned;
		book.name = bookName;
		book.des = bookName + "_des";
		book.price = 0;
		playerData.items.Add(book);
		

		string bagName = "Bag";
		GDEItemData bag = new GDEItemData(bagName);
		bag.owned = owned;
		bag.name = bagName;
		bag.des = bagName + "_des";
		bag.price = 0;
		playerData.items.Add(bag);
		

		string scarfName = "Scarf";
		GDEItemData scarf = new GDEItemData(scarfName);
		scarf.owned = owned;
		scarf.name = scarfName;
		scarf.des = scarfName + "_des";
		scarf.price = 0;
		playerData.items.Add(scarf);

		string bearName = "Bear";
		GDEItemData bear = new GDEItemData(bearName);
		bear.owned = owned;
		bear.name = bearName;
		bear.des = bearName + "_des";
		bear.price = 0;
		playerData.items.Add(bear);
		

		string crystalName = "Crystal";
		GDEItemData crystal = new GDEItemData(crystalName);
		crystal.owned = owned;
		crystal.name = crystalName;
		crystal.des = crystalName + "_des";
		crystal.price = 0;
		playerData.items.Add(crystal);
		

		string toyCarName = "ToyCar";
		GDEItemData toyCar = new GDEItemData(toyCarName);
		toyCar.owned = owned;
		toyCar.name = toyCarName;
		toyCar.des = toyCarName + "_des";
		toyCar.price = 0;
		playerData.items.Add(toyCar);
		
		string bottleName = "Bottle";
		GDEItemData bottle = new GDEItemData(bottleName);
		bottle.owned = owned;
		bottle.name = bottleName;
		bottle.des = bottleName + "_des";
		bottle.price = 0;
		playerData.items.Add(bottle);
		
		string craneName = "Crane";
		GDEItemData crane = new GDEItemData(craneName);
		crane.owned = owned;
		crane.name = craneName;
		crane.des = craneName + "_des";
		crane.price = 0;
		playerData.items.Add(crane);
		
		string featherName = "Feather";
		GDEItemData feather = new GDEItemData(featherName);
		feather.owned = owned;
		feather.name = featherName;
		feather.des = featherName + "_des";
		feather.price = 0;
		playerData.items.Add(feather);
		
		string badgeName = "Badge";
		GDEItemData badge = new GDEItemData(badgeName);
		badge.owned = owned;
		badge.name = badgeName;
		badge.des = badgeName + "_des";
		badge.price = 0;
		playerData.items.Add(badge);
		
		string teapotName = "Teapot";
		GDEItemData teapot = new GDEItemData(teapotName);
		teapot.owned = owned;
		teapot.name = teapotName;
		teapot.des = teapotName + "_des";
		teapot.price = 0;
		playerData.items.Add(teapot);
		
		string mushroomName = "Mushroom";
		GDEItemData mushroom = new GDEItemData(mushroomName);
		mushroom.owned = owned;
		mushroom.name = mushroomName;
		mushroom.des = mushroomName + "_des";
		mushroom.price = 0;
		playerData.items.Add(mushroom);
		
		string coinName = "Coin";
		GDEItemData coin = new GDEItemData(coinName);
		coin.owned = owned;
		coin.name = coinName;
		coin.des = coinName + "_des";
		coin.price = 0;
		playerData.items.Add(coin);
		
		string keyName = "Key";
		GDEItemData key = new GDEItemData(keyName);
		key.owned = owned;
		key.name = keyName;
		key.des = keyName + "_des";
		key.price = 0;
		playerData.items.Add(key);
		
		
		string cupName = "Cup";
		GDEItemData cup = new GDEItemData(cupName);
		cup.owned = owned;
		cup.name = cupName;
		cup.des = cupName + "_des";
		cup.price = 0;
		playerData.items.Add(cup);
		
		// NEW ITEMS 2015.12.7
		
		string cdBoxName = "CDBOX";
		GDEItemData cdBox = new GDEItemData(cdBoxName);
		cdBox.owned = owned;
		cdBox.name = cdBoxName;
		cdBox.des = cdBoxName + "_des";
		cdBox.price = 0;
		playerData.items.Add(cdBox);
		
		string handbagName = "HANDBAG";
		GDEItemData handbag = new GDEItemData(handbagName);
		handbag.owned = owned;
		handbag.name = handbagName;
		handbag.des = handbagName + "_des";
		handbag.price = 0;
		playerData.items.Add(handbag);
		
		string lunchboxName = "LUNCHBOX";
		GDEItemData lunchbox = new GDEItemData(lunchboxName);
		lunchbox.owned = owned;
		lunchbox.name = lunchboxName;
		lunchbox.des = lunchboxName + "_des";
		lunchbox.price = 0;
		playerData.items.Add(lunchbox);
		
		string newspaperName = "NEWSPAPER";
		GDEItemData newspaper = new GDEItemData(newspaperName);
		newspaper.owned = owned;
		newspaper.name = newspaperName;
		newspaper.des = newspaperName + "_des";
		newspaper.price = 0;
		playerData.items.Add(newspaper);
		
		string perfumeName = "PERFUME";
		GDEItemData perfume = new GDEItemData(perfumeName);
		perfume.owned = owned;
		perfume.name = perfumeName;
		perfume.des = perfumeName + "_des";
		perfume.price = 0;
		playerData.items.Add(perfume);
		
		string photo1Name = "PHOTO1";
		GDEItemData photo1 = new GDEItemData(photo1Name);
		photo1.owned = owned;
		photo1.name = photo1Name;
		photo1.des = photo1Name + "_des";
		photo1.price = 0;
		playerData.items.Add(photo1);
		
		string photo2Name = "PHOTO2";
		GDEItemData photo2 = new GDEItemData(photo2Name);
		photo2.owned = owned;
		photo2.name = photo2Name;
		photo2.des = photo2Name + "_des";
		photo2.price = 0;
		playerData.items.Add(photo2);
		
		string redWineName = "REDWINE";
		GDEItemData redWine = new GDEItemData(redWineName);
		redWine.owned = owned;
		redWine.name = redWineName;
		redWine.des = redWineName + "_des";
		redWine.price = 0;
		playerData.items.Add(redWine);
		
		string ringName = "RING";
		GDEItemData ring = new GDEItemData(ringName);
		ring.owned = owned;
		ring.name = ringName;
		ring.des = ringName + "_des";
		ring.price = 0;
		playerData.items.Add(ring);
		
		string dBottleName = "DBOTTLE";
		GDEItemData dBottle = new GDEItemData(dBottleName);
		dBottle.owned = owned;
		dBottle.name = dBottleName;
		dBottle.des = dBottleName + "_des";
		dBottle.price = 0;
		playerData.items.Add(dBottle);
		
		playerData.Set_items();
	}
	
	/// <summary>
	/// Rebuilds the fixed skill table: HP1-5, LIGHT1-4 and TIME1-5, all unowned. Prices rise within
	/// each line: HP from 20 to 1000, LIGHT from 30 to 800, TIME from 150 to 1000.
	/// CheckRewardLightsAndReturnRemainTime looks up LIGHT2 and LIGHT4 by these names.
	/// </summary>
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
		GDESkillData hpSkill5 = new GDESkillData(hp5);
		hpSkill5.owned = false;
		hpSkill5.des = "HP5_des";
		hpSkill5.name = hp5;
		hpSkill5.price = 1000;
		hpSkill5.currency2 = 0;
		playerData.skills.Add(hpSkill5);
		
		
		
		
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
	
	/// <summary>
	/// Replaces the challenge list with four records, index 0-3, state -1 and zero steps. They are
	/// named ENDLESS1-4, while FindChallengeLevel names a new record ENDLESS plus its index, so
	/// index 0 is ENDLESS1 here and ENDLESS0 there.
	/// </summary>
	public void ResetChallegeLevels() {
		playerData.challengeLevels.Clear();
		playerData.Set_challengeLevels();
		
		string levelName = "ENDLESS1";
		GDEChallengeLevelData lv = new GDEChallengeLevelData(levelName);
		lv.index = 0;
		lv.state = -1;
		lv.bestStep = 0;
		lv.lastStep = 0;
		playerData.challengeLevels.Add(lv);
		
		string levelName2 = "ENDLESS2";
		GDEChallengeLevelData lv2 = new GDEChallengeLevelData(levelName2);
		lv2.index = 1;
		lv2.state = -1;
		lv2.bestStep = 0;
		lv2.lastStep = 0;
		playerData.challengeLevels.Add(lv2);
		
		string levelName3 = "ENDLESS3";
		GDEChallengeLevelData lv3 = new GDEChallengeLevelData(levelName3);
		lv3.index = 2;
		lv3.state = -1;
		lv3.bestStep = 0;
		lv3.lastStep = 0;
		playerData.challengeLevels.Add(lv3);
		
		string levelName4 = "ENDLESS4";
		GDEChallengeLevelData lv4 = new GDEChallengeLevelData(levelName4);
		lv4.index = 3;
		lv4.state = -1;
		lv4.bestStep = 0;
		lv4.lastStep = 0;
		playerData.challengeLevels.Add(lv4);
		
		playerData.Set_challengeLevels();
	}
	
	/// <summary>
	/// Appends gifts for levels 904, 909 and 914 with state -1, saving after each one. It does not
	/// look for existing ones, so each call adds three more.
	/// </summary>
	public void AddChrisGifts() {
		
		playerData.Set_gifts();
		
		string giftName1 = "ChrisGIFT1";
		GDEGiftData gift1 = new GDEGiftData(giftName1);
		gift1.levelIndex = 904;
		gift1.state = -1;
		playerData.gifts.Add(gift1);
		playerData.Set_gifts();
		
		string giftName2 = "ChrisGIFT2";
		GDEGiftData gift2 = new GDEGiftData(giftName2);
		gift2.levelIndex = 909;
		gift2.state = -1;
		playerData.gifts.Add(gift2);
		playerData.Set_gifts();
		
		string giftName3 = "ChrisGIFT3";
		GDEGiftData gift3 = new GDEGiftData(giftName3);
		gift3.levelIndex = 914;
		gift3.state = -1;
		playerData.gifts.Add(gift3);
		playerData.Set_gifts();
	}
	
	/// <summary>
	/// Replaces the gift list with twenty fixed gifts keyed by level index (3-8, 102-116, 204-215,
	/// 302-312), all with state -1. CheckGiftData later adds any CSV level not in this set.
	/// </summary>
	public void ResetGifts() {
		playerData.gifts.Clear();
		playerData.Set_gifts();
		
		string giftName1 = "GIFT1";
		GDEGiftData gift1 = new GDEGiftData(giftName1);
		gift1.levelIndex = 3;
		gift1.state = -1;
		playerData.gifts.Add(gift1);
		
		string giftName2 = "GIFT2";
		GDEGiftData gift2 = new GDEGiftData(giftName2);
		gift2.levelIndex = 5;
		gift2.state = -1;
		playerData.gifts.Add(gift2);
		
		string giftName3 = "GIFT3";
		GDEGiftData gift3 = new GDEGiftData(giftName3);
		gift3.levelIndex = 8;
		gift3.state = -1;
		playerData.gifts.Add(gift3);
		
		string giftName4 = "GIFT4";
		GDEGiftData gift4 = new GDEGiftData(giftName4);
		gift4.levelIndex = 102;
		gift4.state = -1;
		playerData.gifts.Add(gift4);
		
		string giftName5 = "GIFT5";
		GDEGiftData gift5 = new GDEGiftData(giftName5);
		gift5.levelIndex = 104;
		gift5.state = -1;
		playerData.gifts.Add(gift5);
		
		string giftName6 = "GIFT6";
		GDEGiftData gift6 = new GDEGiftData(giftName6);
		gift6.levelIndex = 107;
		gift6.state = -1;
		playerData.gifts.Add(gift6);
		
		string giftName7 = "GIFT7";
		GDEGiftData gift7 = new GDEGiftData(giftName7);
		gift7.levelIndex = 110;
		gift7.state = -1;
		playerData.gifts.Add(gift7);
		
		string giftName8 = "GIFT8";
		GDEGiftData gift8 = new GDEGiftData(giftName8);
		gift8.levelIndex = 111;
		gift8.state = -1;
		playerData.gifts.Add(gift8);
		
		string giftName9 = "GIFT9";
		GDEGiftData gift9 = new GDEGiftData(giftName9);
		gift9.levelIndex = 114;
		gift9.state = -1;
		playerData.gifts.Add(gift9);
		
		string giftName10 = "GIFT10";
		GDEGiftData gift10 = new GDEGiftData(giftName10);
		gift10.levelIndex = 116;
		gift10.state = -1;
		playerData.gifts.Add(gift10);
		
		string giftName11 = "GIFT11";
		GDEGiftData gift11 = new GDEGiftData(giftName11);
		gift11.levelIndex = 204;
		gift11.state = -1;
		playerData.gifts.Add(gift11);
		
		string giftName12 = "GIFT12";
		GDEGiftData gift12 = new GDEGiftData(giftName12);
		gift12.levelIndex = 209;
		gift12.state = -1;
		playerData.gifts.Add(gift12);
		
		string giftName13 = "GIFT13";
		GDEGiftData gift13 = new GDEGiftData(giftName13);
		gift13.levelIndex = 212;
		gift13.state = -1;
		playerData.gifts.Add(gift13);
		
		string giftName14 = "GIFT14";
		GDEGiftData gift14 = new GDEGiftData(giftName14);
		gift14.levelIndex = 214;
		gift14.state = -1;
		playerData.gifts.Add(gift14);
		
		string giftName15 = "GIFT15";
		GDEGiftData gift15 = new GDEGiftData(giftName15);
		gift15.levelIndex = 215;
		gift15.state = -1;
		playerData.gifts.Add(gift15);
		
		string giftName16 = "GIFT16";
		GDEGiftData gift16 = new GDEGiftData(giftName16);
		gift16.levelIndex = 302;
		gift16.state = -1;
		playerData.gifts.Add(gift16);
		
		
		string giftName17 = "GIFT17";
		GDEGiftData gift17 = new GDEGiftData(giftName17);
		gift17.levelIndex = 305;
		gift17.state = -1;
		playerData.gifts.Add(gift17);
		
		string giftName18 = "GIFT18";
		GDEGiftData gift18 = new GDEGiftData(giftName18);
		gift18.levelIndex = 306;
		gift18.state = -1;
		playerData.gifts.Add(gift18);
		
		string giftName19 = "GIFT19";
		GDEGiftData gift19 = new GDEGiftData(giftName19);
		gift19.levelIndex = 309;
		gift19.state = -1;
		playerData.gifts.Add(gift19);
		
		string giftName20 = "GIFT20";
		GDEGiftData gift20 = new GDEGiftData(giftName20);
		gift20.levelIndex = 312;
		gift20.state = -1;
		playerData.gifts.Add(gift20);
		

		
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
		
		// Example: interval 600 s and 1500 s elapsed gives 2 fruits due with a remainder of 300 s.
		int fruitNum = (currentTime - lastRewardTime) / intervalSec ;
		
		int remainTimeSec = (currentTime - lastRewardTime) % intervalSec ;
		
		if (fruitNum >= 1) {
			// Moving the timestamp to now minus the remainder (now - 300 in the example) keeps
			// partial progress toward the next fruit.
			playerData.tree.lastRewardTime = currentTime - remainTimeSec;
			 
			// Pads the slot list with empty slots up to the maximum, so a higher tree level gets
			// new slots.
			while (playerData.tree.currentFruits.Count < maxFruitNum) {
				
				playerData.tree.currentFruits.Add(0);
			}
			
			int addedFruitNum = 0;
			
			for (int i = 0; i < playerData.tree.currentFruits.Count; i ++) {
				
				int fruitState = playerData.tree.currentFruits[i];
				
				// Fills empty slots in order and stops at the number due. It can place fewer than
				// due, and the return value is the number actually placed.
				if (fruitState == 0 && addedFruitNum < fruitNum) {
					playerData.tree.currentFruits[i] = 1;
					addedFruitNum ++;
				}
				
			}
			
			if (addedFruitNum > 0) {
				playerData.tree.currentGrowNum += addedFruitNum;
				playerData.tree.Set_currentFruits();
			}

			return addedFruitNum;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Index of the first empty (0) slot below the tree's maximum, or -1; slots at or beyond the
	/// maximum are ignored.
	/// </summary>
	public int TREE_GetEmptyFruitPos () {
		
		int maxFruitNum = POLGameDataCenter.GetMaxFruitNum(POLGameManager.Instance.playerData.tree.level);
		
		for (int i = 0; i < playerData.tree.currentFruits.Count; i ++) {
				
				int fruitState = playerData.tree.currentFruits[i];
				
				if (fruitState == 0 && i < maxFruitNum) {
					return i;
				}
				
		}
		
		return -1;
	}
	
	
	/// <summary>
	/// Seconds until the current fruit interval completes: interval 600 s and 1500 s elapsed gives
	/// 600 - 300 = 300. It does not check whether a slot is free.
	/// </summary>
	public int NextFruitTime() {
		int lastRewardTime = playerData.tree.lastRewardTime;
		int currentTime = ROHelper.MyTime();
		
		int intervalSec = POLGameDataCenter.GetFruitGenIntervalInSeconds(playerData.tree.level);
		int remainTimeSec = intervalSec - (currentTime - lastRewardTime) % intervalSec ;
		
		return remainTimeSec;
	}
	
	/// <summary>
	/// Loads the character CSV if needed, then counts owned skins whose skillType contains
	/// 'energy'. It walks the skins by the CSV row count, and CheckCharacterData makes sure there
	/// are at least that many skins.
	/// </summary>
	public int GetAddEnergy() {
		
		if (POLGameManager.Instance.characterListResult == null) {
			CheckCharacterData();
		}
		
		int addEnergy = 0;
		for (int i = 0; i < POLGameManager.Instance.characterListResult.Count; i ++) {
			
			GDECharacterSkinData skin = playerData.skins[i];
			
			if (skin.skillType != null && skin.skillType.Contains("energy") && skin.owned) {
				addEnergy += 1;
			}
		}
		
		return addEnergy;
	}
	
	/// <summary>
	/// Clears only the stored local flag; isSubscribed in memory keeps its value.
	/// </summary>
	void OnGetSubscriptionFail()
	{
		
		
		POLGameDataCenter.SetLocalDataIsSubscribed(false);

		Debug.Log(string.Format ("SDK:subscribe pol2.subscribe failed"));
		
		DeleteEvent();
	}

	/// <summary>
	/// Counts as subscribed when any entry has the expected product id: the flag is stored,
	/// isSubscribed is set and the map UI is refreshed if present. An empty list, or one with only
	/// other products, goes to OnGetSubscriptionFail.
	/// </summary>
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
	
	/// <summary>
	/// Sets isRestoringPurchases to true once; nothing in this class sets it back.
	/// </summary>
	public void RestorePurchases()
	{
		if(isRestoringPurchases==false)
		{
			
			isRestoringPurchases=true;
		}
	}
	
	/// <summary>
	/// Parses the Data/characters CSV into header-keyed rows and appends default skin records,
	/// named by position, until there is one per row. It then applies each row's data to the skin
	/// at the same index and saves. It runs at every startup and lazily from GetAddEnergy, so CSV
	/// changes reach existing skins, while skins beyond the CSV rows stay untouched.
	/// </summary>
	public void CheckCharacterData() {
		
		TextAsset charactersCsv = (TextAsset) Resources.Load("Data/characters");	
		
		List<string[]> result = LocalizationReader.ReadCSV(charactersCsv.text);
	
		characterListResult = ROHelper.ConvertCsvListToDictWithAttributes(result);
		
		while (playerData.skins.Count < characterListResult.Count) {
			
			string skinName = "" + playerData.skins.Count + "CHARACTER_SKIN";
			GDECharacterSkinData newSkin = new GDECharacterSkinData(skinName);
			
			playerData.skins.Add(newSkin);
		}
		
		playerData.Set_skins();

		
		for (int i = 0; i < characterListResult.Count; i ++) {
			
			var dict = characterListResult[i];
			
			GDECharacterSkinData skin = playerData.skins[i];
			
			POLGameDataCenter.ParseCharacterData(dict, skin);
		}
		
		playerData.Set_skins();
	}
	
	/// <summary>
	/// Returns the first gift whose levelIndex matches, or null.
	/// </summary>
	public GDEGiftData FindGift(int index) {
		for (int i = 0; i < POLGameManager.Instance.playerData.gifts.Count; i++) {
			if (POLGameManager.Instance.playerData.gifts[i].levelIndex == index) {
				return POLGameManager.Instance.playerData.gifts[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Adds a gift named GIFT plus the level index, with state -1, for each giftbox CSV levelIndex
	/// not yet in the save. Existing gifts keep their state, and the list is saved only when
	/// something was added.
	/// </summary>
	public void CheckGiftData() {
		
		TextAsset giftboxCsv = (TextAsset) Resources.Load("Data/giftbox");	
		
		List<string[]> result = LocalizationReader.ReadCSV(giftboxCsv.text);
	
		List<Dictionary<string,string>> giftResult = ROHelper.ConvertCsvListToDictWithAttributes(result);
		
		bool needToSave = false;
		
		for (int i = 0; i < giftResult.Count; i ++) {
			
			var dict = giftResult[i];
			
			int levelIndex = ROHelper.ParseInt(dict["levelIndex"]);
			
			GDEGiftData existingGift = FindGift(levelIndex);
			
			if (existingGift == null) {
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
	
	/// <summary>
	/// Adds missing items from the Data/items CSV by name, unowned, not new and with des from the
	/// CSV; existing items are left as they are. New records are keyed ITEM_ plus the name, while
	/// ResetItems keys them by the bare name. The list is saved only when something was added.
	/// </summary>
	public void CheckItemsData() {
		
		TextAsset itemsCsv = (TextAsset) Resources.Load("Data/items");	
		
		List<string[]> result = LocalizationReader.ReadCSV(itemsCsv.text);
	
	itemsListResult = ROHelper.ConvertCsvListToDictWithAttributes(result);
		
		bool needToSave = false;
		
		for (int i = 0; i < itemsListResult.Count; i ++) {
			
			var dict = itemsListResult[i];
			
			string name = dict["name"];
			
			GDEItemData item = GetItem(name);
			
			if (item == null) {
				item = new GDEItemData("ITEM_" + name);
				item.owned = false;
				item.name = name;
				item.isNew = false;
				item.des = dict["des"];
				
				playerData.items.Add(item);
				
				needToSave = true;
			}
		}
		
		if (needToSave == true) {
			playerData.Set_items();
		}
	}
	
}
