using System.Collections.Generic;
using System.Text.RegularExpressions;
using Colorful;
using Com.LuisPedroFonseca.ProCamera2D;
using MaterialUI;
using MoreMountains.CorgiEngine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	// t5 (a level) and t6 (challenge mode: chunks of levels, the step count shown in the game layer)
	static void Level(bool challenge)
	{
		Transform canvas = Canvas();
		Camera cam = canvas.GetComponent<Canvas>().worldCamera;
		cam.transform.position = new Vector3(0, 0, -10);
		ProCamera2D camScript = cam.gameObject.AddComponent<ProCamera2D>();
		cam.gameObject.AddComponent<ProCamera2DNumericBoundaries>();
		cam.gameObject.AddComponent<ProCamera2DShake>();
		POLGameCameraController camCtrl = cam.gameObject.AddComponent<POLGameCameraController>();
		camCtrl.vintageFilter = cam.gameObject.AddComponent<VintageFast>();
		camCtrl.glitch = cam.gameObject.AddComponent<Glitch>();
		camCtrl.glitch.enabled = false;
		Wiggle wiggle = cam.gameObject.AddComponent<Wiggle>();
		wiggle.enabled = false;

		Build.Obj("JoystickerController", null, typeof(POLJoystickerController));
		POLJoystickerIndicator indicator = Build.Obj("JoystickerIndicator", canvas).AddComponent<POLJoystickerIndicator>();
		indicator.indicatorImage = Build.Child<Image>(indicator.transform, "indicatorImage");
		indicator.cam = cam;
		Build.Obj("GameObjectPool", null, typeof(POLGameObjectPool));

		POLGameController gc = Build.Obj("GameController").AddComponent<POLGameController>();
		gc.commandReceiver = gc.gameObject.AddComponent<POLCommandReceiver>();
		gc.linearProgress = gc.gameObject.AddComponent<LinearProgressIndicator>();
		gc.cam = cam;
		gc.camScript = camScript;
		gc.wiggle = wiggle;
		gc.moonStepSprite = gc.moonSprite = Build.Sprite("moon");
		gc.starStepSprite = gc.starSprite = Build.Sprite("star");
		gc.arrowPrefab = Prefabs.Get("Game/Arrow");
		gc.fallingStonePrefab = Prefabs.Get("Game/FallStone");
		gc.slowCover = Prefabs.Get("Game/SlowdownCover");
		gc.endEffectPrefab = gc.lastTimeDeadPrefab = gc.teleportParticlePrefab = gc.crashingStoneSmokeEffectPrefab =
			gc.fallStoneSmokeEffectPrefab = gc.pol2LightPrefab = gc.showRoadLightHitPlayerAnimationPrefab =
			gc.showPuzzleLightEffectPrefab = gc.correctEffectPrefab = Prefabs.Get("Game/Effect");
		gc.deadCounter = Build.Child<POLDeadCounter>(gc.transform, "DeadCounter");
		gc.player = Player();
		camScript.CameraTargets.Add(gc.player.transform);
		gc.uiController = UI(canvas, challenge);
		Build.Obj("SceneArrowIndicator", null, typeof(SpriteRenderer)).AddComponent<POLSceneArrowIndicator>().followTransform = gc.player.transform;
		Build.Obj("HighLightController").AddComponent<ROHighLightController>().highlightBlackBackgroundSprite = Build.Child<SpriteRenderer>(cam.transform, "HighlightBackground");
	}

	// the girl: stands above the first stone of the level (at the origin)
	static POLPlayer Player()
	{
		GameObject go = Build.Obj("Player");
		go.tag = "Player";
		go.transform.position = new Vector3(0, 0.6f, 0);
		POLPlayer p = go.AddComponent<POLPlayer>();
		p.bodyRoot = Build.Obj("bodyRoot", go.transform).transform;
		p.skeleton = Build.Child<SkeletonAnimation>(p.bodyRoot, "skeleton");
		p.bodyCollide = PlayerCollider(go.transform, "bodyCollide", new Vector2(0, 0.5f), new Vector2(0.6f, 1f));
		p.bottomCollide = PlayerCollider(go.transform, "bottomCollide", Vector2.zero, new Vector2(0.6f, 0.2f));
		p.bodyCollide.gameObject.AddComponent<ROBeingTriggerObjectInfo>();
		p.attackBulletPrefab = Prefabs.Get("Game/AttackBullet");
		return p;
	}

	static Collider2D PlayerCollider(Transform parent, string name, Vector2 pos, Vector2 size)
	{
		BoxCollider2D c = Build.Child<BoxCollider2D>(parent, name);
		c.gameObject.tag = "Player";
		c.transform.localPosition = pos;
		c.size = size;
		c.isTrigger = true;
		return c;
	}

	static POLUIController UI(Transform canvas, bool challenge)
	{
		POLUIController ui = Build.Obj("UIController", canvas).AddComponent<POLUIController>();
		Transform t = ui.transform;
		ui.rootCanvas = canvas.GetComponent<Canvas>();
		ui.gameLayer = Build.Obj("GameLayer", t, typeof(CanvasGroup)).transform;
		POLMainGameControlPage page = Build.Child<POLMainGameControlPage>(ui.gameLayer, "GameUIPage");
		ui.gameUIPage = page;
		page.moonButton = MoonStar(page.transform, "MOON", 0, () => POLGameController.Instance.MoonButtonTapped(), () => POLGameController.Instance.MoonButtonUp());
		page.starButton = MoonStar(page.transform, "STAR", 1, () => POLGameController.Instance.StarButtonTapped(), () => POLGameController.Instance.StarButtonUp());
		ui.moonButtonImage = page.moonButton.GetComponent<Image>();
		ui.starButtonImage = page.starButton.GetComponent<Image>();
		page.pauseButton = Build.Button(page.transform, "Pause", ui.PauseButtonTapped);
		ui.pauseButton = page.pauseButton.transform;
		page.dummyButtonForJoysticker = Build.Button(page.transform, "dummyButtonForJoysticker", null);
		page.dummyButtonForJoysticker.GetComponent<Image>().enabled = false;
		page.dummyButtonForJoysticker.interactable = false;
		Build.Button(page.transform, "Attack", ui.AttackButtonTapped);
		ui.lifeBar = Build.Fill(Build.Child<POLLifeBar>(ui.gameLayer, "LifeBar"));
		if (challenge)
		{
			ui.currentStepText = Build.Text(ui.gameLayer, "Steps", "0");
			ui.currentStepLayer = Build.Text(ui.gameLayer, "StepsTitle", "STEPS").transform;
		}

		ui.energyPanel = EnergyPanel(t);
		ui.energyNotEnoughTransform = Build.Obj("EnergyNotEnough", t).transform;
		Build.Text(ui.energyNotEnoughTransform, "Message", "Not enough energy");
		Build.Button(ui.energyNotEnoughTransform, "Map", ui.MapButtonTapped);
		ui.energyNotEnoughTransform.gameObject.SetActive(false);

		POLPauseLayer pause = Build.Obj("PauseLayer", t).AddComponent<POLPauseLayer>();
		pause.continueButton = Build.Button(pause.transform, "Continue", ui.ContinueButtonTapped);
		pause.replayButton = Build.Button(pause.transform, "Replay", ui.ReplayButtonTapped);
		pause.homeButton = Build.Button(pause.transform, "Map", ui.MapButtonTapped);
		ui.pauseLayer = pause.transform;
		pause.gameObject.SetActive(false);

		ui.gameSuccessLayer = SuccessLayer(t, "GameSuccessLayer", ui);
		ui.chrisGameSuccessLayer = SuccessLayer(t, "ChrisGameSuccessLayer", ui);
		POLGameFailedLayer failed = Build.Fill(Build.Obj("GameFailedLayer", t).AddComponent<POLGameFailedLayer>());
		failed.numberLabel.text = "Game over";
		failed.reviveForAdButton.gameObject.SetActive(false);
		failed.reviveForMoneyButton.gameObject.SetActive(false);
		Build.Button(failed.transform, "Replay", ui.ReplayButtonTapped);
		Build.Button(failed.transform, "Map", ui.MapButtonTapped);
		ui.gameFailedLayer = failed.transform;
		failed.gameObject.SetActive(false);

		ui.dialogLayer = Build.Obj("DialogLayer", t, typeof(CanvasGroup)).AddComponent<POLSceneDialog>();
		ui.dialogLayer.confirmButton = Build.Button(ui.dialogLayer.transform, "Next", ui.dialogLayer.DialogButtoTapped);
		Build.Fill(ui.dialogLayer).gameObject.SetActive(false);

		ui.levelStartLayer = Build.Obj("LevelStartLayer", t).transform;
		ui.levelStartBG = Build.Child<Image>(ui.levelStartLayer, "levelStartBG");
		ui.levelStartTitleText = Build.Text(ui.levelStartLayer, "levelStartTitleText");
		ui.levelSubChapterText = Build.Text(ui.levelStartLayer, "levelSubChapterText");
		ui.levelChapterContentText = Build.Text(ui.levelStartLayer, "levelChapterContentText");
		ui.startButtonHint = Build.Text(t, "StartButtonHint", "Tap the button of the next stone");
		ui.startButtonHint.gameObject.SetActive(false);

		ui.showImagePage = Build.Fill(Build.Obj("ShowImagePage", t).AddComponent<POLShowImagePage>());
		ui.showImagePage.gameObject.SetActive(false);

		ui.firstTimePassPop = Popout(t, "FirstTimePassPop");
		POLFirstTimePassPopout first = ui.firstTimePassPop.gameObject.AddComponent<POLFirstTimePassPopout>();
		first.noadsOkayButton = Build.Button(first.transform, "OK", ui.firstTimePassPop.ConfirmTapped);
		first.adsPanel = Build.Obj("adsPanel", first.transform).transform;
		Build.Button(first.adsPanel, "WatchAd", first.WatchAdButtonTapped);
		first.rewardText = Build.Text(first.transform, "rewardText", "1 " + POLGameManager.GetTranslation("BONUS"));

		ui.shareItemAndBossPop = Popout(t, "ShareItemAndBossPop");
		Build.Button(ui.shareItemAndBossPop.transform, "Share", ui.ShareItemAndBossButtonTapped);
		Build.Button(ui.shareItemAndBossPop.transform, "Close", ui.shareItemAndBossPop.CloseTapped).onClick.AddListener(ui.CloseShareItemAndBossButtonTapped);
		POLItemPageController items = ui.shareItemAndBossPop.gameObject.AddComponent<POLItemPageController>();
		items.itemImages = new Sprite[30];
		for (int i = 0; i < items.itemImages.Length; i++) items.itemImages[i] = Build.Sprite("item_" + i);

		POLPopoutController bless = Popout(t, "GoddessBlessPop");
		ui.goddessBlessPop = bless.gameObject.AddComponent<POLGodessBlessPopout>();
		ui.goddessBlessPop.popout = bless;
		Build.Button(bless.transform, "NoBless", ui.goddessBlessPop.NoBlessButtonTapped);
		Build.Button(bless.transform, "Bless", ui.goddessBlessPop.BlessButtonTappedLetsWatchAds);

		ui.popIntro = Build.Obj("PopIntro", t, typeof(CanvasGroup)).AddComponent<POLPopoutIntro>();
		ui.popIntro.canvasGroup = ui.popIntro.GetComponent<CanvasGroup>();
		ui.itemTut = Build.Child<POLTutorInfo>(ui.popIntro.transform, "itemTut");
		ui.itemTut_short = Build.Child<POLTutorInfo>(ui.popIntro.transform, "itemTut_short");
		Build.Button(ui.popIntro.transform, "Close", ui.popIntro.CloseButtonTapped);
		ui.itemTut.gameObject.SetActive(false);
		ui.itemTut_short.gameObject.SetActive(false);
		ui.popIntro.gameObject.SetActive(false);

		ui.godlikeEffect = Build.Obj("godlikeEffect", t, typeof(ParticleSystem)).transform;
		ui.godlikeEffect.gameObject.SetActive(false);
		Build.Fill(ui);
		foreach (Transform unused in new[] { ui.gameReviveLayer, ui.unlockSkillTransform, ui.unlockItemTransform, ui.tvOSTut.transform, ui.currentStepLayer })
			if (!challenge || unused != ui.currentStepLayer) unused.gameObject.SetActive(false);
		if (!challenge) ui.currentStepText.gameObject.SetActive(false);
		return ui;
	}

	static Button MoonStar(Transform parent, string name, int index, UnityAction down, UnityAction up)
	{
		Button b = Build.Button(parent, name, null);
		GameMoonStarButton ms = b.gameObject.AddComponent<GameMoonStarButton>();
		ms.buttonIndex = index;
		ms.buttonSprite = b.transform;
		ms.tapEvent = new UnityEvent();
		ms.tapEvent.AddListener(down);
		ms.tapUpEvent = new UnityEvent();
		ms.tapUpEvent.AddListener(up);
		return b;
	}

	// the energy cost shown after the title, with the skills a player may buy before the first step
	static POLEnergyPanel EnergyPanel(Transform parent)
	{
		POLEnergyPanel panel = Build.Obj("EnergyPanel", parent, typeof(CanvasGroup)).AddComponent<POLEnergyPanel>();
		panel.canvasGroup = panel.GetComponent<CanvasGroup>();
		panel.energyWasteText = Build.Text(panel.transform, "energyWasteText");
		panel.skillEffectPrefab = panel.playerAddEffectPrefab = Prefabs.Get("Game/Effect");
		foreach (string type in new[] { "HP", "STARS", "REMOVE" })
		{
			Button b = Build.Button(panel.transform, type, null);
			POLGameEnergySkillButton s = b.gameObject.AddComponent<POLGameEnergySkillButton>();
			b.onClick.AddListener(s.ButtonTapped);
			s.type = type;
			s.titleLabel = Build.Text(b.transform, type + "Title");
			s.numLabel = Build.Text(b.transform, type + "Num");
			s.costLabel = Build.Text(Build.Obj(type + "Cost", b.transform).transform, type + "Price");
			s.skillImage = Build.Child<Image>(b.transform, "skillImage");
			s.lockImage = Build.Child<Image>(b.transform, "lockImage");
			s.lockImage.gameObject.SetActive(false);
		}
		panel.gameObject.SetActive(false);
		return panel;
	}

	static POLPopoutController Popout(Transform parent, string name)
	{
		POLPopoutController p = Build.Obj(name, parent).AddComponent<POLPopoutController>();
		p.shareItem = Build.Child<Image>(p.transform, "shareItem");
		p.titleText = Build.Text(p.transform, "titleText");
		p.gameObject.SetActive(false);
		return p;
	}

	static POLGameSuccessLayer SuccessLayer(Transform parent, string name, POLUIController ui)
	{
		POLGameSuccessLayer s = Build.Obj(name, parent).AddComponent<POLGameSuccessLayer>();
		Transform t = s.transform;
		s.nextButton = Build.Button(t, "Next", ui.NextLevelButtonTapped);
		s.replayButton = Build.Button(t, "Replay", ui.ReplayButtonTapped);
		s.mapButton = Build.Button(t, "Map", ui.MapButtonTapped);
		s.skillsButton = Build.Button(t, "Skills", ui.UnlockSkillNow);
		s.itemButton = Build.Button(t, "Items", ui.UnlockItemNow);
		s.watchAdButton = Build.Button(t, "WatchAd", s.WatchAds);
		s.recordShareButton = Build.Button(t, "RecordShare", s.RecordShareButtonTapped);
		s.shareButton = Build.Button(t, "Share", ui.ShareButtonTapped);
		s.rankButton = Build.Button(t, "Rank", ui.RankButtonTapped);
		s.successCanvas = Build.Obj("successCanvas", t, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
		s.stars = new Image[3];
		s.alertMessages = new SpriteRendererGroup[3];
		s.alertMessageText = new Text[3];
		for (int i = 0; i < 3; i++)
		{
			s.stars[i] = Build.Child<Image>(s.successCanvas.transform, "star" + (i + 1));
			s.alertMessages[i] = Build.Child<SpriteRendererGroup>(t, "alertMessage" + (i + 1));
			s.alertMessageText[i] = Build.Text(s.alertMessages[i].transform, "alertMessageText" + (i + 1));
			s.alertMessages[i].gameObject.SetActive(false);
		}
		Build.Fill(s);
		s.RewardObj.SetActive(false);
		s.successLevelTitle.gameObject.SetActive(false);
		// challenge mode shows only replay, map, share and rank: the scene holds the others hidden
		if (POLGameManager.Instance.isEndlessMode)
			foreach (Button b in new[] { s.nextButton, s.skillsButton, s.itemButton, s.watchAdButton }) b.gameObject.SetActive(false);
		s.gameObject.SetActive(false);
		return s;
	}
}

// The level prefabs Levels/<name> (Christmas ones under Levels/chrisLevel/), built from the name, and the in-game prefabs.
public static partial class Prefabs
{
	public static Transform Get(string path) => Resources.Load<GameObject>(path).transform;

	static readonly string[] endlessNames = { "level1_endless", "level20_a_dc_endless", "level25_endless", "level_35_endless",
		"level_51_endless", "s3_level_60_endless", "s4_level_2_endless", "s4_level_8_endless", "s3_level_55_endless",
		"s3_BOSS_final_endless", "s2_BOSS_final_endless", "level21_BOSS_final_endless" };

	// what a level holds besides its stones, by its number in the chapter (00, 01... ; BOSS: the flying boss)
	static readonly string[] pieceTable = { "", "", "arrow", "fallstone", "monster", "ghost", "statue", "light dialog",
		"slowdown", "rotating", "moving", "reaction", "direction", "dangers", "arrowplacer" };

	static void RegisterLevels()
	{
		string list = Resources.Load<TextAsset>("Map/pol2_levels").text;
		foreach (Match m in Regex.Matches(list, "\"(\\w+)\""))
		{
			string name = m.Groups[1].Value;
			if (name == "levels" || Regex.IsMatch(name, "^\\d+$")) continue;
			string path = name.StartsWith("chris") ? "Levels/chrisLevel/" + name : "Levels/" + name;
			EngineHost.RegisterPrefab(path, () => LevelPrefab(name));
		}
		foreach (string name in endlessNames) EngineHost.RegisterPrefab("Levels/" + name, () => LevelPrefab(name));

		EngineHost.RegisterPrefab("Game/Effect", () => Build.Obj("Effect", null, typeof(ParticleSystem)));
		EngineHost.RegisterPrefab("Game/Arrow", Arrow);
		EngineHost.RegisterPrefab("Game/FallStone", FallStone);
		EngineHost.RegisterPrefab("Game/SlowdownCover", SlowdownCover);
		EngineHost.RegisterPrefab("Game/AttackBullet", AttackBullet);
		EngineHost.RegisterPrefab("Game/FallMonster", FallMonster);
		EngineHost.RegisterPrefab("Game/StatueBullet", StatueBullet);
		EngineHost.RegisterPrefab("Game/BossBullet", BossBullet);
	}

	static string Pieces(string name)
	{
		if (name.Contains("BOSS")) return "boss";
		Match m = Regex.Match(name, "_(\\d+)");
		if (!m.Success || name.Contains("endless")) return "";
		return pieceTable[int.Parse(m.Groups[1].Value) % pieceTable.Length];
	}

	// stone positions: flat, with a climb after each trap so that a player who moves on leaves the trap's height;
	// a puzzle holds its stone (the 7th), and the stones after it are out of a jump's reach: its portal leads there;
	// the turning level goes right, is turned back by a blocked stone and goes on above
	static GameObject LevelPrefab(string name)
	{
		string pieces = Pieces(name);
		POLLevelManager level = Build.Obj(name).AddComponent<POLLevelManager>();
		POLRoad road = Build.Child<POLRoad>(level.transform, "road");
		road.maxDistanceToGoX = 3;
		road.maxDistanceToGoY = 2;
		level.road = road;
		level.gameObjectTransform = Build.Obj("objects", level.transform).transform;
		bool turn = pieces == "direction", puzzle = pieces == "rotating" || pieces == "moving";
		int count = pieces == "" ? 8 : turn ? 5 : 12;
		List<POLStoneStep> steps = new List<POLStoneStep>();
		float y = 0;
		for (int i = 0; i < count; i++)
		{
			if (i == 5 && pieces != "") y += 1.5f;
			Transform parent = i == 6 && puzzle ? Build.Obj("Puzzle", road.transform).transform : road.transform;
			bool star = name == "c1_00" ? i % 2 == 1 : (name.Length * 7 + name[name.Length - 1] >> i & 1) == 0;
			float bump = i == 8 && pieces == "arrowplacer" ? 1.5f : 0;
			steps.Add(Stone(parent, "stone" + i, new Vector3(i * 2 + (puzzle && i > 6 ? 4 : 0), y + bump, 0), i == count - 1 && !turn, star));
		}
		if (turn) TurnBack(road, steps);
		foreach (string piece in pieces.Split(' '))
			if (piece != "") AddPiece(piece, level, steps);
		POLBackGround bg = Build.Obj("background", level.transform).AddComponent<POLBackGround>();
		bg.background = Build.Obj("sprite", bg.transform, typeof(SpriteRenderer)).transform;
		return level.gameObject;
	}

	static void TurnBack(POLRoad road, List<POLStoneStep> steps)
	{
		POLStoneStep last = steps[steps.Count - 1];
		POLTriggerChangeDirection turn = Build.Child<POLTriggerChangeDirection>(last.transform, "ChangeDirection");
		turn.forceDirection = true;
		turn.forwardDirection = POLRoad.POLRoadForwardDirection.POLRoadForwardDirection_LEFT;
		POLStoneStep blocked = Stone(road.transform, "blocked", new Vector3(10, 0, 0), false, false);
		blocked.blocking = Build.Child<POLRoadBlockings>(blocked.transform.parent, "blockings");
		Build.Child<POLRoadBlocker>(blocked.blocking.transform, "blocker").gameObject.AddComponent<BoxCollider2D>();
		for (int i = 0; i < 4; i++) steps.Add(Stone(road.transform, "upper" + i, new Vector3(7 - i * 2, 2, 0), i == 3, i % 2 == 0));
		last.presetNextStepLeft = steps[5];
	}

	// a stone: its container (placed on the road) holds the step with its collider and body
	static POLStoneStep Stone(Transform road, string name, Vector3 pos, bool land, bool star)
	{
		Transform stone = Build.Obj(name, road).transform;
		stone.localPosition = pos;
		GameObject go = Build.Obj("step", stone);
		POLStoneStep step = land ? go.AddComponent<POLStoneStepLand>() : go.AddComponent<POLStoneStep>();
		go.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 0.4f);
		step.spriteRenderRoot = Build.Obj("spriteRenderRoot", go.transform).transform;
		step.body = Build.Child<SpriteRenderer>(step.spriteRenderRoot, "body");
		step.type = star ? POLStoneStep.StepType.TYPE_STAR : POLStoneStep.StepType.TYPE_MOON;
		step.body.sprite = Build.Sprite(star ? "star" : "moon");
		return step;
	}

	static T Piece<T>(Transform parent, string name, Vector3 pos) where T : Component
	{
		T c = Build.Child<T>(parent, name);
		c.transform.localPosition = pos;
		return c;
	}

	static BoxCollider2D Trigger(GameObject go, Vector2 size)
	{
		BoxCollider2D c = go.AddComponent<BoxCollider2D>();
		c.size = size;
		c.isTrigger = true;
		return c;
	}

	static Vector3 Body(POLStoneStep s) => s.transform.parent.localPosition + new Vector3(0, 0.9f, 0);

	static void AddPiece(string piece, POLLevelManager level, List<POLStoneStep> steps)
	{
		Transform objs = level.gameObjectTransform;
		POLStoneStep trap = steps[3];
		switch (piece)
		{
		case "arrow":
			POLArrowTrigger arrow = Piece<POLArrowTrigger>(objs, "ArrowTrigger", Body(trap));
			arrow.delay = 1f;
			trap.triggerObjects.Add(arrow.transform);
			break;
		case "arrowplacer":
			// arrows sweep the raised 9th stone every few seconds
			POLArrowPlacer placer = Piece<POLArrowPlacer>(objs, "ArrowPlacer", Body(steps[8]));
			placer.pos = placer.transform;
			placer.template = Get("Game/Arrow");
			placer.interval = 4f;
			break;
		case "fallstone":
			POLFallstoneTrigger fall = Piece<POLFallstoneTrigger>(objs, "FallstoneTrigger", trap.transform.parent.localPosition + new Vector3(0, 0.4f, 0));
			fall.delay = 1f;
			trap.triggerObjects.Add(fall.transform);
			POLFallStone stone = Piece<POLFallStone>(objs, "FallStone", steps[7].transform.parent.localPosition + new Vector3(0, 0.4f, 0));
			stone.body = Build.Child<SpriteRenderer>(stone.transform, "body");
			stone.autoFindTriggerStep = true;
			stone.damageValue = 30;
			break;
		case "monster":
			POLFallMonsterTrigger monster = Piece<POLFallMonsterTrigger>(objs, "FallMonsterTrigger", trap.transform.parent.localPosition);
			monster.repositioningTransform = steps[4].transform;
			monster.delay = 0.3f;
			monster.fallMonsterPrefab = Get("Game/FallMonster");
			trap.triggerObjects.Add(monster.transform);
			POLFallSpearMonster spear = Piece<POLFallSpearMonster>(objs, "SpearMonster", Body(steps[8]) + new Vector3(0, 3, 0));
			spear.skeleton = Build.Child<SkeletonAnimation>(spear.transform, "skeleton");
			Trigger(spear.gameObject, new Vector2(0.6f, 1.5f));
			PathMovement spearPath = spear.gameObject.AddComponent<PathMovement>();
			spearPath.Path.AddRange(new[] { Vector3.zero, new Vector3(0, -3, 0) });
			spearPath.Speed = 1.5f;
			break;
		case "ghost":
			POLGhostFireTower tower = Piece<POLGhostFireTower>(objs, "GhostFireTower", Body(steps[4]) + new Vector3(4, 0, 0));
			tower.startEffect = Get("Game/Effect");
			tower.delay = 0.5f;
			POLGhostFire ghost = Piece<POLGhostFire>(tower.transform, "GhostFire", Vector3.zero);
			Build.Child<SpriteRenderer>(ghost.transform, "body");
			Trigger(ghost.gameObject, new Vector2(0.6f, 0.6f));
			PathMovement ghostPath = ghost.gameObject.AddComponent<PathMovement>();
			ghostPath.Path.AddRange(new[] { Vector3.zero, new Vector3(-6, 0, 0), new Vector3(-12, 0, 0) });
			ghostPath.Speed = 4f;
			ghostPath.CycleOption = PathMovement.CycleOptions.OnlyOnce;
			ghost.gameObject.SetActive(false);
			tower.ghostPrefab = ghost.transform;
			POLStepTrigger ghostTrigger = trap.gameObject.AddComponent<POLStepTrigger>();
			ghostTrigger.onEnterStepEvent = new UnityEvent();
			ghostTrigger.onEnterStepEvent.AddListener(tower.GenGhostFire);
			break;
		case "statue":
			// it wakes when the girl reaches the 5th stone and shoots along the low part of the road
			POLShootingStatue statue = Piece<POLShootingStatue>(objs, "ShootingStatue", Body(steps[4]) + new Vector3(6, 0, 0));
			statue.body = Build.Child<SpriteRenderer>(statue.transform, "body");
			statue.shootingPosTransform = statue.body.transform;
			statue.bulletPrefab = Get("Game/StatueBullet");
			ROColliderReporter reporter = Piece<ROColliderReporter>(statue.transform, "zone", new Vector3(-6, 0, 0));
			reporter.reportTarget = statue.transform;
			Trigger(reporter.gameObject, Vector2.one);
			break;
		case "light":
			POLCoverZone zone = Piece<POLCoverZone>(objs, "CoverZone", Body(steps[6]));
			for (int i = 0; i < 3; i++) Piece<SpriteRenderer>(zone.transform, "hidden" + i, new Vector3(i * 2, 1, 0));
			POLShowRoadLight light = Piece<POLShowRoadLight>(objs, "RoadLight", Body(trap));
			light.coverZone = zone;
			light.lightBallEffect = Get("Game/Effect");
			Trigger(light.gameObject, new Vector2(0.5f, 0.5f));
			break;
		case "dialog":
			POLStepTrigger talk = steps[1].gameObject.AddComponent<POLStepTrigger>();
			talk.onEnterStepEvent = new UnityEvent();
			talk.onEnterStepEvent.AddListener(() => POLGameController.Instance.ShowDialog(new List<POLSceneDialog_Dialog> {
				new POLSceneDialog_Dialog { title = "Goddess", content = "Little one, the road is dark ahead." },
				new POLSceneDialog_Dialog { title = "Goddess", content = "Find the light and it will show you the hidden stones." } }));
			break;
		case "slowdown":
			// the bullet over the 5th stone slows the game as she nears it; thrown to the right, it breaks the crystal
			POLMonsterBullet bullet = Piece<POLMonsterBullet>(objs, "MonsterBullet", Body(steps[4]) + new Vector3(0, 2, 0));
			bullet.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
			Trigger(bullet.gameObject, new Vector2(0.4f, 0.4f));
			Crystal(objs, "Crystal", bullet.transform.localPosition + new Vector3(5, 0, 0));
			break;
		case "rotating":
			RotatingPuzzle(level, steps);
			break;
		case "moving":
			MovingPuzzle(level, steps);
			break;
		case "reaction":
			POLReactionPuzzle react = Piece<POLReactionPuzzle>(objs, "ReactionPuzzle", Body(trap));
			react.sequence.AddRange(new[] { POLCommandReceiver.POLCommand.BUTTON_MOON, POLCommandReceiver.POLCommand.BUTTON_STAR, POLCommandReceiver.POLCommand.BUTTON_MOON });
			Trigger(react.gameObject, new Vector2(0.5f, 0.5f));
			break;
		case "dangers":
			// the crashing stone and the stab stand where she passes
			Trigger(Piece<POLCrashingStone>(objs, "CrashingStone", Body(steps[6])).gameObject, new Vector2(0.6f, 0.6f));
			Trigger(Piece<POLStab>(objs, "Stab", Body(steps[7])).gameObject, new Vector2(0.6f, 0.6f));
			Piece<POLGameCountdownFire>(objs, "CountdownFire", Body(steps[8]));
			POLGarg garg = Piece<POLGarg>(objs, "Garg", Body(steps[9]) + new Vector3(0, 2, 0));
			garg.body = Build.Child<SpriteRenderer>(garg.transform, "body");
			garg.firParticle = Build.Child<ParticleSystem>(garg.transform, "fire");
			garg.collider2D = garg.gameObject.AddComponent<PolygonCollider2D>();
			Piece<POLGameControllerIndicatingPositionOverrider>(objs, "IndicatingPosition", Body(steps[5])).overridePositionTransform = steps[5].transform;
			break;
		case "boss":
			Boss(level, steps);
			break;
		}
	}

	// a portal puzzle holding the 7th stone: solved while the girl stands on it long enough, it opens its portal where she
	// stands, to the 8th stone
	static T Puzzle<T>(List<POLStoneStep> steps, out Transform stone) where T : MonoBehaviour
	{
		stone = steps[6].transform.parent;
		T puzzle = stone.parent.gameObject.AddComponent<T>();
		Build.Child<SpriteRenderer>(stone, "activeSign");
		Transform effect = Build.Obj("portalEffect", puzzle.transform, typeof(ParticleSystem)).transform;
		POLTriggerPortal portal = Piece<POLTriggerPortal>(puzzle.transform, "Portal", stone.localPosition + new Vector3(0, 1, 0));
		Trigger(portal.gameObject, new Vector2(1, 2));
		portal.targetStep = steps[7];
		effect.gameObject.SetActive(false);
		portal.gameObject.SetActive(false);
		if (puzzle is POLStoneRotatingPuzzle r) { r.portal = portal; r.portalEffect = effect; }
		if (puzzle is POLStonesMovingPlacer m) { m.portal = portal; m.portalEffect = effect; }
		return puzzle;
	}

	static void RotatingPuzzle(POLLevelManager level, List<POLStoneStep> steps)
	{
		POLStoneRotatingPuzzle p = Puzzle<POLStoneRotatingPuzzle>(steps, out Transform stone);
		p.stepTransforms.Add(stone);
		p.puzzleZoneTransform = Piece<SpriteRenderer>(p.transform, "puzzleZone", stone.localPosition).gameObject;
		p.puzzleZoneTransform.SetActive(false);
		p.rotateTransforms.Add(Piece<SpriteRenderer>(p.transform, "rotatingStone", stone.localPosition + new Vector3(0, 3, 0)).transform);
		p.currentStoneStepsZRotateValue.Add(0);
		p.targetZRoateValue.Add(90);
		p.linkedIndexes.Add(new POLStoneRotatingPuzzle.POLStoneRotatingPuzzleLinkIndexes { index = 0, links = new List<int> { 0 } });
	}

	// the stone moves between three heights while the girl stands on it: from the top one to the lowest
	static void MovingPuzzle(POLLevelManager level, List<POLStoneStep> steps)
	{
		POLStonesMovingPlacer p = Puzzle<POLStonesMovingPlacer>(steps, out Transform stone);
		p.stepTransforms.Add(stone);
		p.puzzleZoneTransform = Piece<ParticleSystem>(p.transform, "puzzleZone", stone.localPosition);
		p.puzzleZoneTransform.gameObject.SetActive(false);
		float y = stone.localPosition.y;
		p.stepYPositions.AddRange(new[] { y - 0.8f, y, y + 0.8f });
		p.currentStoneStepsYIndex.Add(2);
		p.targetYIndex.Add(0);
		p.linkedIndexes.Add(new POLStonesMovingPlacer.POLStonesMovingPlacerLinkIndexes { links = new List<int> { 0 } });
	}

	// the flying boss shooting chasing bullets, and crystals the girl breaks with her attack
	static void Boss(POLLevelManager level, List<POLStoneStep> steps)
	{
		VTS_EnemyRandomFly boss = Piece<VTS_EnemyRandomFly>(level.gameObjectTransform, "Boss", Body(steps[4]) + new Vector3(6, 4, 0));
		boss.skeleton = Build.Child<SkeletonAnimation>(boss.transform, "skeleton");
		boss.body = boss.skeleton.transform;
		boss.shootingPositionTransform = boss.transform;
		boss.hpSlider = Build.Child<Slider>(boss.transform, "hpSlider");
		boss.hpSlider.gameObject.AddComponent<CanvasGroup>();
		boss.isBulletAttack = true;
		boss.attackTimeInterval = 2f;
		boss.bulletPrefab = Get("Game/BossBullet").gameObject;
		boss.deadEffectPrefab = Get("Game/Effect").gameObject;
		boss.gameObject.AddComponent<CircleCollider2D>().radius = 12;
		boss.GetComponent<CircleCollider2D>().isTrigger = true;
		for (int i = 0; i < 2; i++) Crystal(level.gameObjectTransform, "Crystal" + i, Body(steps[6 + i * 3]) + new Vector3(0, 1.5f, 0));
	}

	static POLAttackableObject Crystal(Transform parent, string name, Vector3 pos)
	{
		POLAttackableObject crystal = Piece<POLAttackableObject>(parent, name, pos);
		crystal.hpProgressBar = Build.Child<Slider>(crystal.transform, "hp");
		crystal.focusingSprite = Build.Child<SpriteRenderer>(crystal.transform, "focus").transform;
		crystal.deadEffectPrefab = Get("Game/Effect");
		Trigger(crystal.gameObject, new Vector2(0.8f, 0.8f));
		return crystal;
	}

	static GameObject Arrow()
	{
		POLArrow a = Build.Obj("Arrow").AddComponent<POLArrow>();
		a.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 0.2f);
		a.body = Build.Child<SpriteRenderer>(a.transform, "body");
		a.startPosTransform = Build.Obj("startPos").transform;
		a.startPosTransform.SetParent(a.transform, false);
		a.smokeEffectPrefab = Get("Game/Effect");
		return a.gameObject;
	}

	static GameObject FallStone()
	{
		POLFallStone s = Build.Obj("FallStone").AddComponent<POLFallStone>();
		s.body = Build.Child<SpriteRenderer>(s.transform, "body");
		return s.gameObject;
	}

	static GameObject SlowdownCover()
	{
		POLSlowdownCover c = Build.Obj("SlowdownCover").AddComponent<POLSlowdownCover>();
		c.blackLayer = Build.Child<SpriteRenderer>(c.transform, "blackLayer");
		c.center = Build.Obj("center", c.transform).transform;
		c.arrow = Build.Child<SpriteRenderer>(c.center, "arrow");
		return c.gameObject;
	}

	static GameObject AttackBullet()
	{
		POLAttackBullet b = Build.Obj("AttackBullet").AddComponent<POLAttackBullet>();
		b.blastEffectPrefab = Get("Game/Effect");
		return b.gameObject;
	}

	static GameObject FallMonster()
	{
		POLFallMonster m = Build.Obj("FallMonster").AddComponent<POLFallMonster>();
		m.skeleton = Build.Child<SkeletonAnimation>(m.transform, "skeleton");
		m.appearEffectPrefab = Get("Game/Effect");
		m.colliderBox = m.gameObject.AddComponent<BoxCollider2D>();
		m.colliderBox.isTrigger = true;
		m.colliderBox.offset = new Vector2(0, 0.9f);
		m.colliderBox.size = new Vector2(1f, 1.2f);
		return m.gameObject;
	}

	static GameObject StatueBullet()
	{
		POLStatueBullet b = Build.Obj("StatueBullet").AddComponent<POLStatueBullet>();
		b.body = Build.Child<SpriteRenderer>(b.transform, "body");
		Trigger(b.gameObject, new Vector2(0.4f, 0.4f));
		return b.gameObject;
	}

	static GameObject BossBullet()
	{
		// the bullet steers itself (VTS_ChasingBullet moves its transform): its body only takes the launch
		VTS_ChasingBullet b = Build.Obj("BossBullet").AddComponent<VTS_ChasingBullet>();
		b.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
		Trigger(b.gameObject, new Vector2(0.4f, 0.4f));
		return b.gameObject;
	}
}
