using System;
using System.Collections.Generic;
using System.Linq;
using GameDataEditor;
using I2.Loc;
using I2.Loc.SimpleJSON;
using PrefabAtlasElements;
using UnityEngine;
using Xunit;
using static POLRoad.POLStepRelativeDirection;
using static POLMapLevelInfo.MapLevelState;

// The game's rules, called directly on a fresh engine and save folder (no scenes).
public class RuleTests
{
	static POLGameManager Manager(string saveDir = null)
	{
		EngineHost.Reset();
		EngineHost.PersistentDataPath = saveDir ?? Play.NewSaveDir();
		POLGameManager gm = PersistentSingleton<POLGameManager>.Instance;
		gm.LoadLevelFile2();
		return gm;
	}

	static string State(POLMapLevelInfo.MapLevelState s) => POLMapLevelInfo.GetLevelStateString(s);

	static POLStoneStep Step(float x, float y)
	{
		GameObject go = new GameObject("step");
		go.transform.position = new Vector3(x, y, 0);
		go.AddComponent<BoxCollider2D>();
		return go.AddComponent<POLStoneStep>();
	}

	[Fact]
	public void RelativeDirectionOfAStep()
	{
		EngineHost.Reset();
		POLRoad road = new GameObject("road").AddComponent<POLRoad>();
		Bounds a = new Bounds(Vector3.zero, Vector3.one);
		POLRoad.POLStepRelativeDirection Dir(float x, float y, float z = 0) => road.BoundsBFromBoundsADirection(a, new Bounds(new Vector3(x, y, z), Vector3.one));
		Assert.Equal(POLStepRelativeDirection_ABOVE, Dir(0, 2));
		Assert.Equal(POLStepRelativeDirection_BELOW, Dir(0, -2));
		Assert.Equal(POLStepRelativeDirection_RIGHT_ABOVE, Dir(2, 2));
		Assert.Equal(POLStepRelativeDirection_RIGHT_BELOW, Dir(2, -2));
		Assert.Equal(POLStepRelativeDirection_RIGHT, Dir(2, 0));
		Assert.Equal(POLStepRelativeDirection_LEFT_ABOVE, Dir(-2, 2));
		Assert.Equal(POLStepRelativeDirection_LEFT_BELOW, Dir(-2, -2));
		Assert.Equal(POLStepRelativeDirection_LEFT, Dir(-2, 0));
		Assert.Equal(POLStepRelativeDirection_SAME, Dir(0.2f, 0.2f));
		Assert.Equal(POLStepRelativeDirection_NOT_SAME_Z, Dir(0, 2, 5));
	}

	[Fact]
	public void NextStepByDirectionPresetAndSpring()
	{
		EngineHost.Reset();
		POLRoad road = new GameObject("road").AddComponent<POLRoad>();
		road.maxDistanceToGoX = road.maxDistanceToGoY = 3;
		POLRoad.POLRoadForwardDirection R = POLRoad.POLRoadForwardDirection.POLRoadForwardDirection_RIGHT, L = POLRoad.POLRoadForwardDirection.POLRoadForwardDirection_LEFT;
		POLStoneStep Next(POLRoad.POLRoadForwardDirection dir, params POLStoneStep[] steps)
		{
			road.steps = steps.ToList();
			return road.findNextStep(steps[0], dir);
		}
		POLStoneStep a = Step(0, 0), right = Step(2, 0), left = Step(-2, 0), rightAbove = Step(1, 1), leftAbove = Step(-1, 1);
		POLStoneStep rightBelow = Step(1, -5), leftBelow = Step(-1, -5), far = Step(4, 0), above = Step(0, 2);
		Assert.Same(right, Next(R, a, right, left));
		Assert.Same(left, Next(L, a, right, left));
		// the nearest forward step wins, one above-forward included
		Assert.Same(rightAbove, Next(R, a, rightAbove, right));
		Assert.Same(leftAbove, Next(L, a, leftAbove, left));
		// a drop forward-below has no height limit
		Assert.Same(rightBelow, Next(R, a, rightBelow));
		Assert.Same(leftBelow, Next(L, a, leftBelow));
		// out of reach, or straight above: no next step
		Assert.Null(Next(R, a, far, above));

		a.presetNextStepLeft = far;
		Assert.Same(far, Next(L, a, right, left));
		Assert.Same(right, Next(R, a, right, left));
		a.presetNextStepRight = above;
		Assert.Same(above, Next(R, a, right, left));

		// a spring sends the player to the lowest step above, never sideways
		POLStoneStep spring = Step(10, 0), high = Step(10, 6), low = Step(10, 3), side = Step(11, 0);
		spring.spring = new GameObject("spring").transform;
		Assert.Same(low, Next(R, spring, low, side, high));
	}

	[Fact]
	public void LevelFileNames()
	{
		POLGameManager gm = Manager();
		Assert.Equal("c2_05", gm.GetLevelFileName(105, 0));
		Assert.Equal("c2_10_2", gm.GetLevelFileName(110, 2));
		// a list whose first name is empty counts from its second entry
		gm.levelObject = JSON.Parse("{\"0\": {\"levels\": [\"\", \"a\", \"b\"]}, \"1-1\": {\"levels\": [\"\", \"s\"]}}").AsObject;
		Assert.Equal("b", gm.GetLevelFileName(1, 0));
		Assert.Equal("s", gm.GetLevelFileName(1, 1));
	}

	[Fact]
	public void StarsAndThreeStarTimeLimits()
	{
		POLGameManager gm = Manager();
		GameObject go = new GameObject("game");
		go.SetActive(false);
		POLGameController gc = go.AddComponent<POLGameController>();
		gc.player = go.AddComponent<POLPlayer>();
		gc.road = go.AddComponent<POLRoad>();
		gc.uiController = go.AddComponent<POLUIController>();
		void Level(int root, int sub, int steps)
		{
			gm.SetCurrentLevel(new POLMapLevelInfo(root, sub));
			gc.road.steps = new List<POLStoneStep>(new POLStoneStep[steps]);
		}
		int Stars(int root, float time, int hurts)
		{
			Level(root, 0, 10);
			gc.gameTime = time;
			gc.player.hurtTimes = hurts;
			return gc.GetCurrentStarNum();
		}
		Assert.Equal(3, Stars(5, 24.9f, 0));
		Assert.Equal(2, Stars(5, 25, 0));
		Assert.Equal(2, Stars(5, 0, 1));
		Assert.Equal(0, Stars(5, 25, 2));
		Assert.Equal(3, Stars(0, 99, 5));

		int Limit(int root, int sub, int steps)
		{
			Level(root, sub, steps);
			return gc.GetLimitedTimeToCompleteWith3Stars();
		}
		Assert.Equal(25, Limit(5, 0, 25));
		Assert.Equal(35, Limit(5, 0, 26));
		Assert.Equal(40, Limit(16, 0, 10));
		Assert.Equal(45, Limit(214, 1, 10));
		Assert.Equal(35, Limit(214, 0, 26));
		Assert.Equal(50, Limit(119, 0, 10));
		Assert.Equal(50, Limit(219, 0, 10));
		Assert.Equal(60, Limit(310, 0, 10));

		// a finished level keeps its best stars; a first 3-star finish earns the crystal reward
		Level(5, 0, 10);
		GDELevelData level = gm.GetCurrentLevel();
		gc.gameTime = 30;
		gc.player.hurtTimes = 1;
		gc.ReportGameScore(true);
		Assert.Equal(1, level.starNum);
		Assert.Equal(100, level.percent);
		Assert.False(gc.uiController.shouldRewardCrystalAfterFinish);
		gc.gameTime = 1;
		gc.player.hurtTimes = 0;
		gc.ReportGameScore(true);
		Assert.Equal(3, level.starNum);
		Assert.True(gc.uiController.shouldRewardCrystalAfterFinish);
		gc.uiController.shouldRewardCrystalAfterFinish = false;
		gc.gameTime = 30;
		gc.player.hurtTimes = 5;
		gc.ReportGameScore(true);
		Assert.Equal(3, level.starNum);
		Assert.False(gc.uiController.shouldRewardCrystalAfterFinish);
	}

	[Fact]
	public void EnergyRegainedOverTime()
	{
		POLGameManager gm = Manager();
		int max = gm.GetMaxEnergyNum(), now = ROHelper.MyTime();
		// first run: full energy and the timer starts
		gm.playerData.energy = 0;
		Assert.Equal(0, gm.RefreshFreeEnergyTimerAndGetNextTimeDuration());
		Assert.Equal(max, gm.playerData.energy);
		Assert.InRange(PlayerPrefs.GetInt("last_free_time"), now, now + 1);

		gm.playerData.energy = 3;
		PlayerPrefs.SetInt("last_free_time", now - 250);
		Assert.Equal(0, gm.RefreshFreeEnergyTimerAndGetNextTimeDuration());
		Assert.Equal(5, gm.playerData.energy);

		PlayerPrefs.SetInt("last_free_time", now - 50);
		Assert.InRange(gm.RefreshFreeEnergyTimerAndGetNextTimeDuration(), 69, 70);
		Assert.Equal(5, gm.playerData.energy);

		gm.playerData.energy = max - 1;
		PlayerPrefs.SetInt("last_free_time", now - 10 * 120);
		gm.RefreshFreeEnergyTimerAndGetNextTimeDuration();
		Assert.Equal(max, gm.playerData.energy);
	}

	[Fact]
	public void FruitsGrowIntoEmptyPositions()
	{
		POLGameManager gm = Manager();
		GDETreeDataData tree = gm.playerData.tree;
		int Grow(int level, int grown, int seconds, params int[] fruits)
		{
			tree.level = level;
			tree.currentGrowNum = grown;
			tree.currentFruits = fruits.ToList();
			tree.lastRewardTime = ROHelper.MyTime() - seconds;
			return gm.RefreshAddFruit();
		}
		// limited by the empty places
		Assert.Equal(2, Grow(2, 0, 5 * 3600, 0, 1, 0));
		Assert.Equal(new[] { 1, 1, 1 }, tree.currentFruits);
		Assert.Equal(2, tree.currentGrowNum);
		Assert.InRange(tree.lastRewardTime, ROHelper.MyTime() - 1, ROHelper.MyTime());
		// limited by the hours passed, the first empty place first
		Assert.Equal(1, Grow(2, 0, 3700, 0, 0, 0));
		Assert.Equal(new[] { 1, 0, 0 }, tree.currentFruits);
		// less than an interval: nothing, the clock keeps running
		Assert.Equal(0, Grow(2, 0, 3000, 0, 0, 0));
		Assert.InRange(tree.lastRewardTime, ROHelper.MyTime() - 3001, ROHelper.MyTime() - 2999);
		// a subscriber's interval is shorter
		gm.isSubscribed = true;
		Assert.Equal(1, Grow(2, 0, 3000, 0, 0, 0));
		gm.isSubscribed = false;
		// the tree's grow count reached its maximum
		Assert.Equal(0, Grow(2, 3, 5 * 3600, 0, 0, 0));
		// a short list is padded up to the tree's maximum
		Assert.Equal(3, Grow(2, 0, 5 * 3600, 0));
		Assert.Equal(new[] { 1, 1, 1 }, tree.currentFruits);
		// places beyond the tree level's maximum are not empty places
		Assert.Equal(0, Grow(0, 0, 5 * 3600, 1, 0, 0));
		Assert.Equal(-1, gm.TREE_GetEmptyFruitPos());
		tree.level = 1;
		Assert.Equal(1, gm.TREE_GetEmptyFruitPos());
	}

	[Fact]
	public void DaysUntilMonthlyReward()
	{
		POLGameManager gm = Manager();
		Assert.Equal(30, gm.DaysUntilNextSubscribedMonthlyReward());
		gm.isSubscribed = true;
		Assert.Equal(0, gm.DaysUntilNextSubscribedMonthlyReward());
		DateTime today = DateTime.UtcNow;
		gm.SetupTimeSubscribedMonthlyReward();
		Assert.Equal(DateTime.DaysInMonth(today.Year, today.Month) - today.Day + 1, gm.DaysUntilNextSubscribedMonthlyReward());
		PlayerPrefs.SetInt("lastSubTimeSaveStr", ROHelper.MyTime() - 40 * 86400);
		Assert.Equal(0, gm.DaysUntilNextSubscribedMonthlyReward());
	}

	[Fact]
	public void ChaptersLockedAndStarSums()
	{
		POLGameManager gm = Manager();
		Assert.False(gm.IsSceneLocked(0));
		Assert.True(gm.IsSceneLocked(1));
		gm.FindLevel(new POLMapLevelInfo(100, 0)).state = State(UNLOCKED);
		Assert.False(gm.IsSceneLocked(1));
		gm.debug_OPEN_ALL_LEVELS = true;
		Assert.False(gm.IsSceneLocked(2));
		gm.debug_OPEN_ALL_LEVELS = false;

		void Level(int root, int stars, bool shown)
		{
			GDELevelData l = gm.FindLevel(new POLMapLevelInfo(root, 0));
			l.starNum = stars;
			l.registered = shown;
		}
		Level(0, 3, true);
		Level(5, 2, true);
		Level(3, 3, false);
		Level(105, 1, true);
		Assert.Equal(5, gm.GetCurrentStarNumForScene(0));
		Assert.Equal(6, gm.GetMaxStarNumForScene(0));
		Assert.Equal(1, gm.GetCurrentStarNumForScene(1));
		Assert.Equal(6, gm.GetAllStarNumForScene());
		Assert.Equal(90, gm.GetMaxStarNumForScene(2));
		Assert.Equal(new[] { 0, 45, 130, 220 }, Enumerable.Range(0, 4).Select(gm.GetStarRequireForScene));
	}

	[Fact]
	public void CharacterRowsFromTheShippedCsv()
	{
		Manager();
		List<Dictionary<string, string>> rows = ROHelper.ConvertCsvListToDictWithAttributes(LocalizationReader.ReadCSV(Resources.Load<TextAsset>("Data/characters").text));
		GDECharacterSkinData Parse(string name)
		{
			GDECharacterSkinData skin = new GDECharacterSkinData("t1_" + name);
			POLGameDataCenter.ParseCharacterData(rows.First(r => r["name"] == name), skin);
			return skin;
		}
		GDECharacterSkinData lyra = Parse("Lyra");
		Assert.Equal("Lyra", lyra.name);
		Assert.Equal(new object[] { 0, 30, 6, "Lyra_des", "C7", "pol2.character8", false },
			new object[] { lyra.price, lyra.currency2, lyra.realMoney, lyra.des, lyra.imagePath, lyra.iapID, lyra.isRewardBySubscribe });
		Assert.Equal(new[] { "addHP" }, lyra.skillType);
		GDECharacterSkinData astra = Parse("Astra");
		Assert.True(astra.isRewardBySubscribe);
		Assert.Equal(new[] { "energy" }, new GDECharacterSkinData("t1_Astra").skillType);
		Assert.Empty(Parse("Luna").skillType);
	}

	[Fact]
	public void SavedDataComesBackOnAFreshStartAndResets()
	{
		string dir = Play.NewSaveDir();
		POLGameManager gm = Manager(dir);
		gm.playerData.energy = 7;
		GDELevelData level = gm.FindLevel(new POLMapLevelInfo(3, 0));
		level.state = State(FINISHED);
		level.starNum = 2;
		gm.playerData.tree.currentFruits = new List<int> { 1, 0, 1 };
		gm.playerData.tree.Set_currentFruits();
		GDEDataManager.Save();

		gm = Manager(dir);
		Assert.Equal(7, gm.playerData.energy);
		level = gm.FindLevel(new POLMapLevelInfo(3, 0));
		Assert.Equal(State(FINISHED), level.state);
		Assert.Equal(2, level.starNum);
		Assert.Equal(new[] { 1, 0, 1 }, gm.playerData.tree.currentFruits);

		gm.playerData.ResetAll();
		gm = Manager(dir);
		Assert.Equal(15, gm.playerData.energy);
		Assert.Equal(State(LOCKED), gm.FindLevel(new POLMapLevelInfo(3, 0)).state);
		Assert.Equal(new[] { 0 }, gm.playerData.tree.currentFruits);
		// a record saved without its lists clones
		GDEPlayerDataData other = new GDEPlayerDataData("otherPlayer");
		other.lastOpenLevel = gm.playerData.lastOpenLevel;
		other.tree = gm.playerData.tree;
		Assert.Null(other.ShallowClone().levels);
		Assert.Empty(other.DeepClone().levels);
	}

	[Fact]
	public void GameObjectPoolHandsOutAndReuses()
	{
		EngineHost.Reset();
		POLGameObjectPool pool = new GameObject("pool").AddComponent<POLGameObjectPool>();
		Transform prefab = EngineHost.BuildPrefab(() => new GameObject("fx")).transform;
		pool.RegisterPoolingObject(prefab, 2);
		pool.RegisterPoolingObject(prefab, 5);
		POLGameObjectPool.POLPoolingObject p = Assert.Single(pool.poolingObjects);
		Assert.Equal(2, p.poolList.Count);
		Assert.All(p.poolList, t => Assert.False(t.gameObject.activeSelf));
		Assert.All(p.poolList, t => Assert.Same(pool.transform, t.parent));

		Transform a = pool.Instantiate(prefab, new Vector3(1, 2, 0), Quaternion.identity);
		Transform b = pool.Instantiate(prefab, Vector3.zero, Quaternion.identity);
		Assert.NotSame(a, b);
		Assert.True(a.gameObject.activeSelf);
		Assert.True(a.position == new Vector3(1, 2, 0));
		Assert.Empty(p.poolList);
		// all in use: the one handed out longest ago is taken back, in turn
		Assert.Same(a, pool.Instantiate(prefab, new Vector3(3, 0, 0), Quaternion.identity));
		Assert.True(a.position == new Vector3(3, 0, 0));
		Assert.Same(b, pool.Instantiate(prefab, Vector3.zero, Quaternion.identity));
		Assert.Null(pool.Instantiate(new GameObject("other").transform, Vector3.zero, Quaternion.identity));
	}

	[Fact]
	public void PrefabContainerHandsOutAndReuses()
	{
		EngineHost.Reset();
		GameObject prefab = EngineHost.BuildPrefab(() =>
		{
			GameObject g = new GameObject("gem");
			g.AddComponent<BoxCollider2D>();
			return g;
		});
		PrefabContainer c = new PrefabContainer(prefab, 1, -1, 3);
		Assert.Equal(1, c.Count);
		BoxCollider2D a = c.Create<BoxCollider2D>(new Vector3(1, 2, 0));
		Assert.NotSame(prefab, a.gameObject);
		Assert.True(a.gameObject.activeSelf);
		Assert.True(a.transform.position == new Vector3(1, 2, 0));
		PrefabContainerNode node = a.GetComponent<PrefabContainerNode>();
		Assert.Same(c, node.Parent);
		Assert.Same(a, node.CachedComponent);
		Assert.Equal(new[] { 2, 1 }, new[] { c.Count, c.Alive });
		Assert.NotNull(c.Create());
		Assert.Null(c.Create());

		// an instance at the head of the container is handed out again, even at the instance limit
		a.gameObject.SetActive(false);
		a.transform.rotation = Quaternion.Euler(0, 0, 90);
		c.Head = node;
		Assert.Same(a, c.Create<BoxCollider2D>(new Vector3(5, 0, 0)));
		Assert.True(a.gameObject.activeSelf);
		Assert.True(a.transform.position == new Vector3(5, 0, 0));
		Assert.True(a.transform.rotation == Quaternion.identity);
		Assert.Null(c.Head);
		Assert.Equal(new[] { 3, 3 }, new[] { c.Count, c.Alive });
		// asked for another component of the instance at the head
		c.Head = node;
		Assert.Same(a.transform, c.Create<Transform>());
		// a new prefab: the recycled instances go with the old one
		c.RecycledStack = node;
		c.SetNewPrefab(EngineHost.BuildPrefab(() => new GameObject("ruby")));
		EngineHost.Frame();
		Assert.False(a);
		c.CleanUp();
		Assert.StartsWith("ruby", c.Create().name);
	}
}
