using System.Linq;
using UnityEngine;
using Xunit;
using static POLMapLevelInfo.MapLevelState;

// The map's jobs, played as the program runs them: start-up, chapters, gifts, Christmas, skills, settings, the life tree.
public class MapJobTests
{
	static POLGameManager GM => PersistentSingleton<POLGameManager>.Instance;

	static GameDataEditor.GDELevelData Level(int root) => GM.FindLevel(new POLMapLevelInfo(root, 0));

	// Starts the game on the home screen; the levels before `finished` hold `stars` each, as a save of them would.
	static string Home(int finished = 0, int stars = 3, string dir = null)
	{
		dir = Play.Start(dir);
		Play.Do("wait 3.5");
		for (int i = 0; i < finished; i++)
		{
			Level(i).state = POLMapLevelInfo.GetLevelStateString(FINISHED);
			Level(i).starNum = stars;
		}
		if (finished > 0) Level(finished).state = POLMapLevelInfo.GetLevelStateString(UNLOCKED);
		return dir;
	}

	static void Map(int finished, int stars = 3)
	{
		Home(finished, stars);
		Play.Do("tap PlayButton", "wait 3");
	}

	[Fact]
	public void StartUpSetsUpDataAndASecondStartReadsItBack()
	{
		string dir = Home(4);
		var data = GM.playerData;
		Assert.Equal(GM.GetMaxEnergyNum(), data.energy);
		Assert.Equal(14, data.skills.Count);
		Assert.All(data.skills, s => Assert.False(s.owned));
		Assert.Equal(new[] { 3, 5, 8 }, data.gifts.Where(g => g.levelIndex < 100).Select(g => g.levelIndex));
		Assert.True(data.skins.Count > 1 && data.skins[0].owned && !data.skins[1].owned);
		Assert.NotEmpty(data.items);
		// the energy timer runs: 240 s ago (two recovery periods of 120 s), two energy come back
		data.energy = 3;
		PlayerPrefs.SetInt("last_free_time", ROHelper.MyTime() - 240);
		Play.Do("wait 1.1");
		Assert.Equal(5, data.energy);

		data.numberOfLightBottle = 50;
		Play.Do("tap PlayButton", "wait 3", "tap SkillsButton", "wait 0.5", "tap buyButton");
		Assert.True(GM.GetSkill("HP1").owned);

		Home(dir: dir);
		Assert.True(GM.GetSkill("HP1").owned);
		Assert.Equal(30, GM.playerData.numberOfLightBottle);
		Assert.Equal(5, GM.playerData.energy);
		Assert.Equal(POLMapLevelInfo.GetLevelStateString(FINISHED), Level(3).state);
	}

	[Fact]
	public void GiftReadyAfterItsLevelOpensOnceAndALaterOneStaysLocked()
	{
		// level 4 (gift 4) just won, as the success layer leaves it for the map
		Home(3);
		Level(3).state = POLMapLevelInfo.GetLevelStateString(PENDING_ENTER_MAP_TO_FINISH);
		Level(3).starNum = 3;
		GM.SetCurrentLevel(new POLMapLevelInfo(3, 0));
		GM.playerData.numberOfLightBottle = 20;
		Play.Do("tap PlayButton", "wait 3", "wait 2.5");
		GameDataEditor.GDEGiftData gift = GM.FindGift(3);
		Assert.Equal(0, gift.state);
		int energy = GM.playerData.energy;
		Play.Do("tap Gift4", "wait 1");
		Assert.Equal(1, gift.state);
		Assert.Equal(10, GM.playerData.currency2);
		Assert.Equal(energy + 5, GM.playerData.energy);
		Assert.Equal(31, GM.playerData.numberOfLightBottle);
		Assert.Contains("noChar_currency2Text: 10", Play.Show());
		Play.Do("tap ConfirmButton", "tap Gift4", "tap Gift6");
		Assert.Equal(10, GM.playerData.currency2);
		Assert.Contains("Finish level 6 to open this gift.", Play.Show());
		Assert.Equal(-1, GM.FindGift(5).state);
	}

	[Fact]
	public void ChristmasMapShowsItsLevelsAndGoesBack()
	{
		Map(4);
		Play.Do("tap CloseTutButton", "tap ChrismasBannerButton", "wait 3", "tap NextButton", "tap NextButton", "tap NextButton");
		string screen = Play.Show();
		Assert.Contains("mapTitle: Christmas", screen);
		Assert.Contains("button ChrisBackToNormalButton", screen);
		Assert.DoesNotContain("button HomeButton", screen);
		Assert.Equal(900, FirstLevelRoot());
		Assert.Equal(POLMapLevelInfo.GetLevelStateString(UNLOCKED), Level(900).state);
		Play.Do("tap ChrisBackToNormalButton", "wait 3");
		Assert.Contains("mapTitle: Moon Forest", Play.Show());
		Assert.Equal(0, FirstLevelRoot());
		Assert.False(GM.isChris);
		// a Christmas level entered from the status page is the one tapped
		Level(900).state = POLMapLevelInfo.GetLevelStateString(FINISHED);
		Level(901).state = POLMapLevelInfo.GetLevelStateString(UNLOCKED);
		Play.Do("tap ChrismasBannerButton", "wait 3", "tap NextButton", "tap NextButton", "tap NextButton");
		Play.Do("tap StatusButton", "wait 3", "tap Level2", "tap Level2", "wait 0.5", "tap ConfirmButton", "wait 8");
		Assert.StartsWith("chris_01", POLGameController.Instance.currentLevel.name);
	}

	static int FirstLevelRoot() => POLMapUIController.Instance.map.GetComponentsInChildren<POLMapButton>().First().levelRootIndex;

	[Fact]
	public void LockedChapterOpensWithItsStarsAndItsMapShows()
	{
		// chapter 1 finished with 2 stars a level: 40 of the 45 that chapter 2 needs
		Map(20, 2);
		Play.Do("wait 1", "tap MapSelectButton", "wait 0.5");
		Assert.Contains("starRequire: 45", Play.Show());
		Play.Do("tap Chapter2", "wait 0.5");
		Assert.Contains("collect 45 stars to unlock", Play.Show());
		Assert.True(GM.IsSceneLocked(1));
		Play.Do("tap ConfirmButton", "tap BackButton", "wait 1");
		Assert.Equal(0, FirstLevelRoot());
		// five levels played again for 3 stars
		for (int i = 0; i < 5; i++) Level(i).starNum = 3;
		Play.Do("tap HomeButton", "wait 3", "tap PlayButton", "wait 3", "tap ConfirmButton", "wait 16");
		Assert.False(GM.IsSceneLocked(1));
		Assert.Contains("mapTitle: Star Lake", Play.Show());
		Assert.Equal(100, FirstLevelRoot());
		Play.Do("tap MapSelectButton", "wait 0.5");
		Assert.DoesNotContain("starRequire: 45", Play.Show());
		Play.Do("tap Chapter1", "wait 1");
		Assert.Contains("mapTitle: Moon Forest", Play.Show());
		Assert.Equal(0, FirstLevelRoot());
		// chapter 1's last level played again and failed: chapter 2's first level stays finished
		Level(100).state = POLMapLevelInfo.GetLevelStateString(FINISHED);
		Level(19).state = POLMapLevelInfo.GetLevelStateString(PENDING_ENTER_MAP_TO_FINISH);
		GM.SetCurrentLevel(new POLMapLevelInfo(19, 0));
		Play.Do("tap HomeButton", "wait 3", "tap PlayButton", "wait 3", "tap ConfirmButton", "wait 16");
		Assert.Equal(POLMapLevelInfo.GetLevelStateString(FINISHED), Level(100).state);
		// a story with no text ends by itself too
		int ended = 0;
		var onEnd = new UnityEngine.Events.UnityEvent();
		onEnd.AddListener(() => ended++);
		POLSpeechScene.ShowSpeechSceneWithImage(new System.Collections.Generic.List<string>(), "/story.png", onEnd);
		Play.Do("wait 3.5");
		Assert.Equal(1, ended);
		Assert.Null(Play.Find<POLSpeechScene>());
	}

	[Fact]
	public void SkillsBoughtWithLightsOrCrystalsOrRefused()
	{
		// (bought with lights and read back: the start-up test)
		Map(4);
		var data = GM.playerData;
		Play.Do("tap CloseTutButton", "tap SkillsButton", "wait 0.5", "tap buyButton");
		Assert.Contains("Not enough lights", Play.Show());
		Assert.False(GM.GetSkill("HP1").owned);
		// no shipped skill costs crystals: one priced so in its data
		GM.GetSkill("LIGHT1").currency2 = 5;
		data.currency2 = 7;
		Play.Do("tap CancelButton", "tap LIGHTButton", "wait 0.5");
		Play.Do("tap buyButton");
		Assert.True(GM.GetSkill("LIGHT1").owned);
		Assert.Equal(2, data.currency2);
		GM.GetSkill("LIGHT2").currency2 = 5;
		Play.Do("tap buyButton");
		Assert.Contains("Not enough crystals", Play.Show());
		Assert.False(GM.GetSkill("LIGHT2").owned);
	}

	[Fact]
	public void SettingsMuteMusicAndSound()
	{
		Home(4);
		GM.playerData.numberOfLightBottle = 7;
		Play.Do("tap PlayButton", "wait 3");
		Assert.Contains("text lightText: 7", Play.Show());
		Play.Do("tap CloseTutButton", "tap SettingsButton", "wait 0.5", "tap MusicButton");
		Assert.False(GM.settingsData.musicOn);
		Assert.Equal(0, GM.audioManager.audioSource.volume);
		Assert.Equal(1, AudioListener.volume);
		Play.Do("tap SoundButton");
		Assert.False(GM.settingsData.soundOn);
		Assert.Equal(0, AudioListener.volume);
		Play.Do("tap MusicButton");
		Assert.True(GM.settingsData.musicOn);
		Assert.Equal(0.8f, GM.audioManager.audioSource.volume);
		// the language: Chinese, then English again
		try
		{
			Assert.Contains("dropdown languageDropdown: English", Play.Show());
			Play.Do("tap languageDropdown", "tap BackButton", "wait 0.5", "tap Gift6", "wait 0.5");
			Assert.Contains("text contentText: 完成第6关即可打开这份礼物。", Play.Show());
			Play.Do("tap CloseButton", "tap SettingsButton", "wait 0.5", "tap languageDropdown", "tap BackButton", "wait 0.5", "tap Gift6", "wait 0.5");
			Assert.Contains("text contentText: Finish level 6 to open this gift.", Play.Show());
		}
		finally { I2.Loc.LocalizationManager.CurrentLanguage = "English"; }
	}

	[Fact]
	public void LifeTreeGrowsFruitsAndOpensThem()
	{
		Map(6);
		Play.Do("tap CloseTutButton", "tap TreeButton", "wait 3");
		// a new tree, never harvested: the fruit of its one place has grown since
		var data = GM.playerData;
		Assert.Equal(new[] { 1 }, data.tree.currentFruits);
		int lights = data.numberOfLightBottle, energy = data.energy;
		Play.Do("tap Fruit0", "wait 1");
		Assert.Contains("contentText: You get " + (data.numberOfLightBottle - lights) + " Lights", Play.Show());
		Assert.True(data.energy > energy);
		Play.Do("tap ConfirmButton");
		Assert.DoesNotContain("button Fruit", Play.Show());
		// grown to level 1 it has two places, to level 2 three; a fruit grows each hour
		data.numberOfLightBottle = 80;
		Play.Do("tap GrowTreeButton", "tap ConfirmButton");
		data.tree.lastRewardTime -= 3 * 3600;
		Play.Do("wait 1.1");
		Assert.Equal(new[] { 1, 1 }, data.tree.currentFruits);
		Play.Do("tap GrowTreeButton", "tap ConfirmButton");
		data.tree.lastRewardTime -= 3600;
		Play.Do("wait 1.1");
		Assert.Equal(new[] { 1, 1, 1 }, data.tree.currentFruits);
		Assert.Contains("button Fruit2", Play.Show());
		// a larger touch area for a button with no sprite; a press dragged off it is no tap
		GameObject info = UnityEngine.UI.UIHost.FindTappable("InfoButton");
		info.AddComponent<ROButtonExtendTouch>();
		Play.Do("wait 0.1");
		POLCustomButton touch = info.GetComponentInChildren<POLCustomButton>();
		touch.OnPointerDown(null);
		touch.OnPointerExit(null);
		touch.OnPointerUp(null);
		Assert.DoesNotContain("button InfoCloseButton", Play.Show());
		Play.Do("tap InfoButton");
		Assert.Contains("button InfoCloseButton", Play.Show());
	}
}
