using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GameDataEditor;
using UnityEngine;
using Xunit;
using static POLMapLevelInfo.MapLevelState;

// The level jobs (t5, t6), played as a player plays them: from the map, tapping the button of the lit stone.
public class LevelJobTests
{
	static POLGameManager GM => POLGameManager.Instance;
	static POLGameController GC => POLGameController.Instance;
	static string State(POLMapLevelInfo.MapLevelState s) => POLMapLevelInfo.GetLevelStateString(s);
	static GDELevelData Level(int root) => GM.FindLevel(new POLMapLevelInfo(root, 0));

	// start-up to the map; setup changes the saved data before the map loads
	static void ToMap(Action setup = null)
	{
		Play.Start();
		Play.Do("wait 3.5");
		setup?.Invoke();
		Play.Do("tap PlayButton", "wait 3");
	}

	// the levels before root finished, so that the map opens on root
	static void FinishedUpTo(int root)
	{
		for (int i = 0; i < root; i++) { Level(i).state = State(FINISHED); Level(i).starNum = 3; }
		Level(root).state = State(UNLOCKED);
	}

	// taps the map's button (select, then enter) and waits for the level's title to pass
	static void Enter(string button)
	{
		Play.Do("tap " + button);
		if (EngineHost.ActiveSceneName == "POLMap") Play.Do("tap " + button);
		Play.Do("wait 7");
	}

	static string Lit => GC.focusingSteps.Count == 0 ? null : GC.focusingSteps[0].type == POLStoneStep.StepType.TYPE_MOON ? "MOON" : "STAR";
	static string Wrong => Lit == "MOON" ? "STAR" : "MOON";

	// taps the lit stone's button n times (to the end by default)
	static void Steps(int n = 99)
	{
		for (int i = 0; i < n && Lit != null && !GC.isGameFinished; i++) Play.Do("tap " + Lit, "wait 0.3");
	}

	// what the game prints while the action runs
	static string Printed(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); }
		finally { Console.SetOut(old); }
		return log.ToString();
	}

	[Fact]
	public void EnterLevelFromMap()
	{
		ToMap();
		Play.Do("tap Level1");
		if (EngineHost.ActiveSceneName == "POLMap") Play.Do("tap Level1");
		Play.Do("wait 0.1");
		Assert.Equal("POLAnimationScene", EngineHost.ActiveSceneName);
		Play.Do("wait 4");
		Assert.Equal("t5", EngineHost.ActiveSceneName);
		Assert.StartsWith("c1_00", GC.currentLevel.name);
		Assert.Contains("text levelStartTitleText: Chapter 1", Play.Show());
		Play.Do("wait 4");
		Assert.Contains("button MOON", Play.Show());
		Assert.Contains("wait needs SECONDS", Play.Do("wait"));
		// the arrow at the view's edge shows a target out of view, on its side, and hides while it is in view
		POLSceneArrowIndicator arrow = Play.Find<POLSceneArrowIndicator>();
		arrow.followTransform = new GameObject("target").transform;
		Vector3 centre = GC.cam.transform.position;
		centre.z = 0;
		foreach ((float dx, bool shown, bool left) in new[] { (0f, false, false), (-100f, true, true), (100f, true, false), (0f, false, false) })
		{
			arrow.followTransform.position = centre + new Vector3(dx, 0, 0);
			Play.Do("wait 0.1");
			Assert.Equal(shown, arrow.mBody.enabled);
			if (shown) Assert.Equal(left, arrow.mBody.flipY);
		}
	}

	[Fact]
	public void PlayLevelToSuccess()
	{
		ToMap();
		Enter("Level1");
		int crystals = GM.playerData.currency2, lights = GM.playerData.numberOfLightBottle;
		Steps();
		Play.Do("wait 5");
		string screen = Play.Show();
		Assert.Contains("text completeText: Complete!", screen);
		Assert.DoesNotContain("button WatchAd", screen);
		Assert.Equal(3, Play.Find<POLGameSuccessLayer>().stars.Count(s => s.gameObject.activeSelf && s.color.a > 0.9f));
		Assert.Equal(3, Level(0).starNum);
		Assert.Equal(lights + 5, GM.playerData.numberOfLightBottle);
		Assert.Equal(crystals + 1, GM.playerData.currency2);
		// the popout placed in the scene closes again when shown again
		POLPopoutController pass = GC.uiController.firstTimePassPop;
		Play.Do("tap OK");
		pass.Show();
		Play.Do("tap OK");
		Assert.False(pass.gameObject.activeSelf);
		Play.Do("tap Next", "wait 4");
		Assert.Equal("POLMap", EngineHost.ActiveSceneName);
		Assert.Equal(State(FINISHED), Level(0).state);
		Assert.Equal(State(UNLOCKED), Level(1).state);
		Assert.Contains("button Level2", Play.Show());
	}

	[Fact]
	public void WrongTap()
	{
		ToMap(() => FinishedUpTo(1));
		Enter("Level2");
		int energy = GM.playerData.energy;
		Play.Do("tap " + Wrong);
		Assert.Contains("text StartButtonHint", Play.Show());
		Assert.Equal(energy, GM.playerData.energy);
		Steps(1);
		POLStoneStep step = GC.currentStep, lit = GC.focusingSteps[0];
		Vector3 pos = GC.player.transform.position;
		Play.Do("tap " + Wrong, "wait 0.3");
		Assert.False(GM.audioManager.audioSource.isPlaying);
		Assert.Same(step, GC.currentStep);
		Assert.Same(lit, GC.focusingSteps[0]);
		Assert.Equal(pos, GC.player.transform.position);
		Play.Do("wait 1");
		Assert.True(GM.audioManager.audioSource.isPlaying);
	}

	[Fact]
	public void MonsterHurtsAndFails()
	{
		ToMap(() => FinishedUpTo(4));
		Enter("Level5");
		Steps(8);
		Play.Do("wait 3");
		Assert.Equal(1, GC.player.hurtTimes);
		Assert.True(GC.player.isDead);
		Assert.Contains("text numberLabel: Game over", Play.Show());

		// Level14: the crashing stone on the 7th stone hurts, then the stab on the 8th
		ToMap(() => FinishedUpTo(13));
		Enter("Level14");
		GC.player.ResetHPTo(60);
		Steps(6);
		Assert.Equal(1, GC.player.hurtTimes);
		Play.Find<POLCrashingStone>().gameObject.SetActive(false);
		Play.Do("wait 1.5");
		Steps(1);
		Assert.Equal(2, GC.player.hurtTimes);
		Assert.True(GC.player.isDead);

		// Level20: the boss's chasing bullet reaches her, and once it is gone the boss fires again
		ToMap(() => FinishedUpTo(19));
		Enter("Level20");
		Steps(4);
		for (int i = 0; i < 60 && GC.player.hurtTimes < 2; i++) Play.Do("wait 0.5");
		Assert.Equal(2, GC.player.hurtTimes);
		// a boss that strikes instead of shooting hurts by its own damage
		VTS_EnemyRandomFly boss = Play.Find<VTS_EnemyRandomFly>();
		boss.isBulletAttack = false;
		boss.damage = 12;
		GC.player.ResetHPTo(100);
		Assert.Contains("player damaged by MONSTER 12", Printed(() => {
			for (int i = 0; i < 60 && GC.player.hurtTimes < 4; i++) Play.Do("wait 0.5");
		}));
	}

	[Fact]
	public void PauseReplayAndMap()
	{
		ToMap();
		Enter("Level1");
		Steps(2);
		float time = GC.gameTime;
		Play.Do("tap Pause", "wait 1");
		Assert.Equal(time, GC.gameTime);
		Play.Do("tap Continue", "wait 1");
		Assert.True(GC.gameTime > time);
		Play.Do("tap Pause", "tap Replay", "wait 2");
		Assert.Equal("t5", EngineHost.ActiveSceneName);
		Assert.Equal(0, GC.stepOnNumberCount);
		Assert.Same(GC.road.startStep, GC.currentStep);
		Play.Do("tap Pause", "tap Map", "wait 2");
		Assert.Equal("POLMap", EngineHost.ActiveSceneName);
	}

	[Fact]
	public void SkillButtonsInGame()
	{
		ToMap(() => { FinishedUpTo(4); GM.playerData.numberOfLightBottle = 40; GM.GetSkill("HP1").owned = GM.GetSkill("TIME1").owned = true; });
		Enter("Level5");
		Assert.DoesNotContain("button STARS", Play.Show());
		Play.Do("tap HP");
		Assert.Equal(30, GM.playerData.numberOfLightBottle);
		Assert.Equal(60, GC.player.maxHpValue);
		Play.Do("tap REMOVE");
		Assert.Equal(0, GM.playerData.numberOfLightBottle);
		Assert.Null(GC.gameObjectTransform.GetComponentInChildren<POLFallMonsterTrigger>());
		// the second HP+1 costs 20 lights
		Play.Do("tap HP");
		Assert.Contains("text contentText: Not enough lights", Play.Show());
		Assert.Equal(60, GC.player.maxHpValue);
		Play.Do("tap CancelButton");
		// the spear over the 9th stone hurts once: with HP+1 she lives on
		Steps(8);
		for (int i = 0; i < 40 && GC.player.hurtTimes == 0; i++) Play.Do("wait 0.1");
		Assert.Equal(1, GC.player.hurtTimes);
		Assert.False(GC.player.isDead);
	}

	[Fact]
	public void PortalPuzzleSolved()
	{
		ToMap(() => FinishedUpTo(9));
		Enter("Level10");
		POLStoneRotatingPuzzle puzzle = Play.Find<POLStoneRotatingPuzzle>();
		Steps(6);
		POLStoneStep onPuzzle = GC.currentStep;
		Assert.False(puzzle.portal.gameObject.activeSelf);
		// no stone is in reach from the unsolved puzzle
		Assert.Null(Lit);
		Play.Do("tap MOON", "tap STAR", "wait 0.3");
		Assert.Same(onPuzzle, GC.currentStep);
		Play.Do("wait 4");
		Assert.True(puzzle.isUnlocked);
		Assert.True(puzzle.portal.gameObject.activeSelf);
		// the open portal takes her to the stone beyond, and the level is won from there
		Play.Do("wait 1.5");
		Assert.Same(puzzle.portal.targetStep, GC.currentStep);
		Assert.Equal(GC.player.GetStandPositionOn(puzzle.portal.targetStep), GC.player.transform.position);
		Assert.False(GC.isGamePaused);
		Steps();
		Assert.True(GC.isGameFinished);
		Assert.False(GC.player.isDead);
		// a hit after the win counts for nothing: the stars shown are the stars saved
		GC.player.Damage(10, POLPlayer.PlayerDamagedType.MONSTER);
		Play.Do("wait 5");
		Assert.Equal(Level(9).starNum, Play.Find<POLGameSuccessLayer>().stars.Count(s => s.gameObject.activeSelf && s.color.a > 0.9f));

		// Level11: the moving stone, started at its lowest height, rises to the target height and opens the portal
		ToMap(() => FinishedUpTo(10));
		Enter("Level11");
		POLStonesMovingPlacer placer = Play.Find<POLStonesMovingPlacer>();
		placer.currentStoneStepsYIndex[0] = 0;
		placer.targetYIndex[0] = 2;
		Steps(6);
		Play.Do("wait 3");
		Assert.True(placer.isUnlocked);
	}

	[Fact]
	public void BulletThrownBack()
	{
		ToMap(() => FinishedUpTo(8));
		Enter("Level9");
		POLAttackableObject crystal = Play.Find<POLAttackableObject>();
		// near the bullet the game slows; without an aim the cover goes by itself
		Steps(4);
		Assert.True(GC.isInBulletMode);
		Assert.Equal(0.03f, Time.timeScale);
		Play.Do("wait 4");
		Assert.False(GC.isInBulletMode);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(crystal.isDead);
		// played again, the bullet thrown toward the crystal breaks it
		Play.Do("tap Pause", "tap Replay", "wait 2");
		crystal = Play.Find<POLAttackableObject>();
		Steps(4);
		Vector3 at = GC.cam.WorldToScreenPoint(crystal.transform.position);
		Assert.Contains("aim needs X Y", Play.Do("aim " + (int)at.x));
		// a second hit on the broken crystal breaks nothing more
		string printed = Printed(() => {
			Play.Do("aim " + (int)at.x + " " + (int)at.y, "wait 1");
			crystal.Damage(10);
		});
		Assert.Equal(1f, Time.timeScale);
		Assert.True(crystal.isDead);
		Assert.Single(Regex.Matches(printed, "AttackableObject dies"));
		// back to the map from the slow-down: the map runs at full speed
		Play.Do("tap Pause", "tap Replay", "wait 2");
		Steps(4);
		Play.Do("key esc", "wait 2");
		Assert.Equal("POLMap", EngineHost.ActiveSceneName);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ChallengeJoinsSecondChunk()
	{
		// the whole first chapter finished opens its challenge
		ToMap(() => { FinishedUpTo(19); Level(19).state = State(FINISHED); });
		Play.Do("tap EndlessButton", "wait 7");
		Assert.Equal("t6", EngineHost.ActiveSceneName);
		POLLevelManager first = GC.currentLevel;
		Steps(7);
		Play.Do("wait 1.5");
		Assert.NotSame(first, GC.currentLevel);
		Steps(3);
		Assert.Contains("text Steps: 10", Play.Show());
		// the third chunk's arrow ends the run
		Steps(4);
		Play.Do("wait 1.5");
		Steps(3);
		Play.Do("wait 3");
		Assert.Contains("text successLevelTitle: Challenge 1", Play.Show());
		GDEChallengeLevelData data = GM.FindChallengeLevel(0);
		Assert.Equal(17, data.bestStep);
		Assert.Equal(17, data.lastStep);
		Assert.Equal(1, data.state);
	}

	[Fact]
	public void EnergySpentAndRegained()
	{
		ToMap(() => FinishedUpTo(1));
		Enter("Level2");
		int energy = GM.playerData.energy;
		Assert.Contains("text energyWasteText: -1", Play.Show());
		Steps(1);
		Assert.Equal(energy - 1, GM.playerData.energy);
		PlayerPrefs.SetInt("last_free_time", ROHelper.MyTime() - 121);
		Play.Do("wait 1.1");
		Assert.Equal(energy, GM.playerData.energy);
	}

	[Fact]
	public void AdOfferedAtSuccess()
	{
		try
		{
			ToMap();
			Enter("Level1");
			AggregationAdsSDK.AggregationVideoAd.TestSetAvailable(true);
			Steps();
			Play.Do("wait 5");
			int crystals = GM.playerData.currency2, lights = GM.playerData.numberOfLightBottle;
			Assert.DoesNotContain("button OK", Play.Show());
			// the ad offered by the first-time-pass popout is gone when the player taps it
			AggregationAdsSDK.AggregationVideoAd.TestSetAvailable(false);
			Play.Do("tap WatchAd", "wait 0.5");
			Assert.Equal(crystals, GM.playerData.currency2);
			Assert.True(GM.audioManager.audioSource.isPlaying);
			AggregationAdsSDK.AggregationVideoAd.TestSetAvailable(true);
			Play.Do("tap WatchAd", "wait 0.5");
			Assert.Equal(crystals + 1, GM.playerData.currency2);
			Assert.Contains("text rewardText: 2 Bonus", Play.Show());
			// then the success layer's own ad, for lights
			Play.Do("tap OK", "tap WatchAd", "wait 0.5");
			Assert.Equal(lights + 5, GM.playerData.numberOfLightBottle);
			Assert.DoesNotContain("button WatchAd", Play.Show());
		}
		finally { AggregationAdsSDK.AggregationVideoAd.TestSetAvailable(false); }
	}
}
