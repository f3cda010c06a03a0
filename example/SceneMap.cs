using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using I2.Loc;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Map()
	{
		Transform canvas = Canvas();
		((RectTransform)canvas).sizeDelta = new Vector2(800, 450);
		POLMapUIController c = Build.Obj("MapUI", canvas, typeof(RectTransform)).AddComponent<POLMapUIController>();
		c.canvas = canvas.GetComponent<Canvas>();
		c.mEventSystem = UnityEngine.Object.FindObjectOfType<EventSystem>();
		c.joystickerController = Build.Obj("JoystickerController", null, typeof(POLJoystickerController)).GetComponent<POLJoystickerController>();
		c.DEBUG_Buttons = new List<Button>();

		c.mapRootTransform = Build.Obj("MapRoot", c.transform, typeof(RectTransform)).transform;
		c.mapImage1 = Build.Child<Image>(c.mapRootTransform, "mapImage1");
		c.mapImage2 = Build.Child<Image>(c.mapRootTransform, "mapImage2");
		c.chrisMapImage = Build.Child<Image>(c.mapRootTransform, "chrisMapImage");
		c.scrollRect = Scroll(c.mapRootTransform, "MapScroll");
		c.playerSprite = Build.Child<Image>(c.scrollRect.content, "playerSprite").transform;
		c.cloudTransfrom = Build.Obj("Clouds", c.transform, typeof(RectTransform), typeof(POLUICloudBox)).transform;
		Build.Child<Image>(c.cloudTransfrom, "cloud1");
		Build.Child<Image>(c.cloudTransfrom, "cloud2");

		c.infosPanel = Build.Obj("InfosPanel", c.transform, typeof(RectTransform)).transform;
		c.starText = Build.Text(c.infosPanel, "starText");
		c.lightText = Build.Text(c.infosPanel, "lightText");
		c.energyText = Build.Text(Build.Obj("Energy", c.infosPanel, typeof(RectTransform)).transform, "energyText");

		c.homeButton = Build.Button(c.transform, "HomeButton", c.HomeButtonTapped);
		Build.Button(c.transform, "StatusButton", c.StatusButtonTapped);
		c.chrisBackToNormalButton = Build.Button(c.transform, "ChrisBackToNormalButton", c.ChrisBackToNormalButtonTapped);
		c.chrisBackToNormalButton.gameObject.SetActive(false);
		c.chrisBannerButton = c.chrisEntryButton = Build.Button(c.transform, "ChrismasBannerButton", c.ChrisEnrtyButtonTapped);
		c.endlessmodeButton = Build.Button(c.transform, "EndlessButton", c.EndlessButtonTapped);
		c.mapSelectButton = Build.Button(c.transform, "MapSelectButton", c.MapSelectButtonTapped);
		c.lifeTreeButton = Build.Button(c.transform, "TreeButton", c.OpenLifeTree);
		c.dailyRewardButton = Build.Button(c.transform, "DailyRewardButton", c.OpenReward);
		c.characterButton = Build.Button(c.transform, "CharacterButton", c.CharacterButtonTapped);
		c.settingsButton = Build.Button(c.transform, "SettingsButton", c.SettingsButtonTapped);
		c.shopButton = Build.Button(c.transform, "StoreButton", c.StoreButtonTapped);
		c.itemsButton = Build.Button(c.transform, "ItemsButton", c.ItemsButtonTapped);
		c.skillButton = Build.Button(c.transform, "SkillsButton", c.SkillsButtonTapped);
		c.communityButton = Build.Button(c.transform, "CommunityButton", c.ShowCommunity).gameObject;
		c.communityButton.SetActive(false);
		c.closeButton = Build.Button(c.transform, "CloseButton", c.CloseButtonTapped);
		c.closeButton.gameObject.SetActive(false);
		c.enterButton = Build.Button(c.transform, "EnterButton", c.EnterLevel);
		c.enterButton.gameObject.AddComponent<CanvasGroup>().blocksRaycasts = false;

		c.skillPage = SkillPage(canvas, c);
		SkillListPage(canvas, c);
		c.settingsPage = SettingsPage(canvas, c);
		c.characterPage = CharacterPage(canvas, c);
		c.itemPage = ItemPage(canvas, c);
		c.storePage = StorePage(canvas, c);
		c.selectMapLayer = SelectionLayer(canvas);
		c.introPanel = IntroPanel(canvas, c);
		c.mapIndicatorArrow = Template("mapIndicatorArrow", typeof(Image));
		c.buttonLevelFinishEffectPrefab = Template("levelFinishEffect", typeof(Image));
		c.linePrefab = Template("line", typeof(Image));
		Build.Fill(c);
		c.currentOpeningPage = null;
		c.introToNextScenePop = null;

		POLJoystickerIndicator indicator = Build.Obj("JoystickerIndicator", canvas, typeof(RectTransform)).AddComponent<POLJoystickerIndicator>();
		indicator.cam = c.canvas.worldCamera;
		Build.Fill(indicator);
	}

	static ScrollRect Scroll(Transform parent, string name)
	{
		ScrollRect s = Build.Child<ScrollRect>(parent, name);
		s.content = (RectTransform)Build.Obj("Content", s.transform, typeof(RectTransform)).transform;
		return s;
	}

	// An object kept outside the scene, only cloned by the scripts (effects, arrows, list buttons).
	static Transform Template(string name, params Type[] components)
	{
		return EngineHost.BuildPrefab(() => Build.Obj(name, null, components.Prepend(typeof(RectTransform)).ToArray())).transform;
	}

	// A page of the map: a CanvasGroup object, hidden until the controller opens it, with a back button.
	static T Page<T>(Transform parent, string name) where T : Component
	{
		GameObject go = Build.Obj(name, parent, typeof(RectTransform), typeof(CanvasGroup));
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	static Button Back(Component page, POLMapUIController c)
	{
		return Build.Button(page.transform, "BackButton", c.BackToMapButtonTapped);
	}

	static List<string> Names(string kind, int count)
	{
		return Enumerable.Range(1, count).Select(i => kind + i).ToList();
	}

	static Transform SkillPage(Transform parent, POLMapUIController c)
	{
		POLSkillControlLayer2 p = Page<POLSkillControlLayer2>(parent, "SkillPage");
		p.backButton = Back(p, c);
		p.skillType1Names = Names("HP", 5);
		p.skillType2Names = Names("LIGHT", 4);
		p.skillType3Names = Names("TIME", 5);
		string[] kinds = { "HP", "LIGHT", "TIME" };
		UnityAction[] handlers = { p.SkillTypeHPButtonTapped, p.SkillTypeENERGYButtonTapped, p.SkillTypeTIMEButtonTapped };
		p.skillTypeButtons = new List<Transform>();
		p.skillScrolls = new List<Transform>();
		p.skillTypeImages = new List<Sprite>();
		for (int i = 0; i < kinds.Length; i++)
		{
			p.skillTypeButtons.Add(Build.Button(p.transform, kinds[i] + "Button", handlers[i]).transform);
			p.skillScrolls.Add(Scroll(p.transform, kinds[i] + "Skills").transform);
			p.skillTypeImages.Add(Build.Sprite("skillType_" + kinds[i]));
			p.skillTypeImages.Add(Build.Sprite("skillType_" + kinds[i] + "_on"));
		}
		p.skillLinks = p.skillType1Names.Concat(p.skillType2Names).Concat(p.skillType3Names)
			.Select(n => new POLSkillControlLayer2.POLSkillIconLink { name = n, icon = Build.Sprite("skill_" + n) }).ToList();
		p.skillButtonPrefab = EngineHost.BuildPrefab(SkillButton).transform;
		p.skillIntervalLinePrefab = Template("skillIntervalLine", typeof(Image));
		return p.transform;
	}

	static GameObject SkillButton()
	{
		POLSkillButton2 b = Build.Obj("SkillButton", null, typeof(RectTransform)).AddComponent<POLSkillButton2>();
		b.numText = Build.Text(b.transform, "numText");
		b.skillDesText = Build.Text(b.transform, "skillDesText");
		b.skillImage = Build.Child<Image>(b.transform, "skillImage");
		b.lockedImageSprite = Build.Sprite("skill_locked");
		b.skillStateUnlocked = SkillState(b.transform, "unlocked", false);
		b.skillStateLocked = SkillState(b.transform, "locked", false);
		b.skillStateToBuy = SkillState(b.transform, "toBuy", true);
		return b.gameObject;
	}

	// One state of a skill button: "num" and "Image" children, and "buyButton" (currency icon, price) for the one to buy.
	static Transform SkillState(Transform parent, string name, bool buy)
	{
		Transform t = Build.Obj(name, parent, typeof(RectTransform)).transform;
		Build.Text(t, "num");
		Build.Child<Image>(t, "Image");
		if (buy)
		{
			Button b = Build.Button(t, "buyButton", null);
			Build.Child<Image>(b.transform, "currency");
			Build.Text(b.transform, "price");
		}
		return t;
	}

	// The older skill page (POLSkillPageController): placed in the scene, and nothing opens it.
	static void SkillListPage(Transform parent, POLMapUIController c)
	{
		POLSkillPageController p = Page<POLSkillPageController>(parent, "SkillListPage");
		Back(p, c);
		p.buttons = new List<POLSkillButton>();
		p.buySkillButton = Build.Button(p.transform, "BuySkillButton", p.BuySkill);
		foreach (List<string> chain in new[] { Names("HP", 5), Names("LIGHT", 4), Names("TIME", 5) })
			for (int i = 0; i < chain.Count; i++)
			{
				POLSkillButton b = Build.Obj("Skill" + chain[i], p.transform, typeof(Image), typeof(Button)).AddComponent<POLSkillButton>();
				b.skillName = chain[i];
				b.preRequireSkillName = i > 0 ? chain[i - 1] : string.Empty;
				b.body = b.GetComponent<Image>();
				b.body.sprite = Build.Sprite("skill_" + chain[i]);
				b.lockedSprite = Build.Sprite("skill_locked");
				if (p.firstButton == null) p.firstButton = b;
			}
		Build.Fill(p);
	}

	static Transform SettingsPage(Transform parent, POLMapUIController c)
	{
		POLSettingsPage p = Page<POLSettingsPage>(parent, "SettingsPage");
		p.backButton = Back(p, c);
		p.musicButton = Build.Button(p.transform, "MusicButton", p.MusicButtonTapped).GetComponent<Image>();
		p.soundButton = Build.Button(p.transform, "SoundButton", p.SoundButtonTapped).GetComponent<Image>();
		p.fbButton = Build.Button(p.transform, "FacebookButton", p.FacebookButtonTapped);
		p.twButton = Build.Button(p.transform, "TwitterButton", p.TwitterButtonTapped);
		p.wbButton = Build.Button(p.transform, "WeiboButton", p.WeiboButtonTapped);
		p.gameCenterButton = Build.Button(p.transform, "GameCenterButton", p.GameCenterButtonTapped);
		Build.Button(p.transform, "CreditsButton", p.CreditsButtonTapped);
		Build.Button(p.transform, "RestoreButton", p.RestorePurchaseButtonTapped);
		Build.Fill(p);
		// I2's language dropdown on the same object: its options are the languages, a choice becomes the current one
		foreach (string language in LocalizationManager.GetAllLanguages()) p.languageDropdown.options.Add(new Dropdown.OptionData(language));
		p.languageDropdown.onValueChanged.AddListener(v =>
		{
			LocalizationManager.CurrentLanguage = p.languageDropdown.options[v].text;
			p.LanguageChanged();
		});
		p.languageDropdown.RefreshShownValue();
		return p.transform;
	}

	static Transform CharacterPage(Transform parent, POLMapUIController c)
	{
		POLCharacterPageController2 p = Page<POLCharacterPageController2>(parent, "CharacterPage");
		p.backButton = Back(p, c);
		p.scrollRect = Scroll(p.transform, "CharacterScroll");
		POLJoystickerControllingScrollview js = p.scrollRect.gameObject.AddComponent<POLJoystickerControllingScrollview>();
		js.scrollRect = p.scrollRect;
		js.scrollSnap = p.scrollRect.gameObject.AddComponent<ScrollRectSnap>();
		p.characterButtonPrefab = Template("CharacterButton", typeof(Image), typeof(Button));
		p.buyButton = Build.Button(p.transform, "BuyButton", p.BuyButtonTapped);
		p.priceText = Build.Text(p.buyButton.transform, "priceText");
		p.selectButton = Build.Button(p.transform, "SelectButton", p.SelectButtonTapped);
		p.selectedText = Build.Text(p.transform, "selectedText", "Selected");
		Build.Fill(p);
		return p.transform;
	}

	static Transform ItemPage(Transform parent, POLMapUIController c)
	{
		POLItemPageController p = Page<POLItemPageController>(parent, "ItemPage");
		p.backButton = Back(p, c);
		p.scrollRect = Scroll(p.transform, "ItemScroll");
		p.itemButtonPrefab = Template("ItemButton", typeof(Image), typeof(Button));
		Build.Fill(p);
		return p.transform;
	}

	static Transform StorePage(Transform parent, POLMapUIController c)
	{
		POLStorePage p = Page<POLStorePage>(parent, "StorePage");
		p.backButton = Back(p, c);
		Build.Fill(p);
		POLStoreSubscribeButton s = Build.Obj("Subscribe", p.transform, typeof(RectTransform)).AddComponent<POLStoreSubscribeButton>();
		s.buyButton = Build.Button(s.transform, "SubscribeButton", s.DetailButtonTapped);
		s.subscribedButton = Build.Button(s.transform, "SubscribedButton", s.InfoButtonTapped);
		s.acquireButton = Build.Button(s.transform, "AcquireButton", s.AcquireButtonTapped);
		Build.Button(s.transform, "InfoButton", s.InfoButtonTapped);
		Build.Fill(s).daysLeftText.gameObject.SetActive(false);
		return p.transform;
	}

	static Transform SelectionLayer(Transform parent)
	{
		POLMapSelectionLayer l = Build.Obj("MapSelectionLayer", parent, typeof(RectTransform), typeof(CanvasGroup)).AddComponent<POLMapSelectionLayer>();
		l.gameObject.SetActive(false);
		l.backButton = Build.Button(l.transform, "BackButton", l.BackToMapButtonTapped);
		l.loadingTransform = Build.Text(l.transform, "Loading", "Loading...").transform;
		l.unlockEffectPrefab = Template("unlockEffect", typeof(Image));
		for (int i = 0; i < 4; i++)
		{
			POLMapSelector s = Build.Obj("MapSelector" + (i + 1), l.transform, typeof(RectTransform)).AddComponent<POLMapSelector>();
			s.sceneIndex = i;
			s.button = Build.Button(s.transform, "Chapter" + (i + 1), null);
			s.lockScene = Build.Obj("lockScene", s.transform, typeof(RectTransform)).transform;
			s.starRequireText = Build.Text(s.lockScene, "starRequire");
			l.mapSelectors.Add(Build.Fill(s));
		}
		return l.transform;
	}

	static POLPopoutIntro IntroPanel(Transform parent, POLMapUIController c)
	{
		POLPopoutIntro p = Build.Obj("IntroPanel", parent, typeof(RectTransform), typeof(CanvasGroup)).AddComponent<POLPopoutIntro>();
		p.gameObject.SetActive(false);
		p.canvasGroup = p.GetComponent<CanvasGroup>();
		const string pages = "skills, characters, items, the store and settings";
		c.tutSettings = Tut(p.transform, "tutSettings", "Now open: " + pages + ", the challenge mode and the Christmas road.");
		c.tutSettings_no_endless = Tut(p.transform, "tutSettings_no_endless", "Now open: " + pages + " and the Christmas road.");
		c.tutSettings_no_endless_no_christmas = Tut(p.transform, "tutSettings_no_endless_no_christmas", "Now open: " + pages + ".");
		c.tutTree = Tut(p.transform, "tutTree", "The life tree is open: its fruits grow lights and energy.");
		Build.Button(p.transform, "CloseTutButton", p.CloseButtonTapped);
		return p;
	}

	static POLTutorInfo Tut(Transform parent, string name, string text)
	{
		POLTutorInfo t = Build.Obj(name, parent, typeof(RectTransform)).AddComponent<POLTutorInfo>();
		Build.Text(t.transform, "tutText", text);
		t.gameObject.SetActive(false);
		return t;
	}
}

public static partial class Prefabs
{
	static void RegisterMaps()
	{
		for (int n = 1; n <= 4; n++)
		{
			int first = (n - 1) * 100;
			EngineHost.RegisterPrefab("Map/Map" + n, () => MapPrefab("Map" + (first / 100 + 1), first));
		}
		EngineHost.RegisterPrefab("Map/Map_Chris", () => MapPrefab("Map_Chris", 900));
		EngineHost.RegisterPrefab("GUI/giftPopoutConfirm", () => GiftPopout("giftPopoutConfirm"));
		EngineHost.RegisterPrefab("GUI/chrisGiftPopoutConfirm", () => GiftPopout("chrisGiftPopoutConfirm"));
		EngineHost.RegisterPrefab("POL/Windows/PopoutConfirmConChris", () => GiftPopout("PopoutConfirmConChris"));
		EngineHost.RegisterPrefab("GUI/SubscribePopout", () => Popout("SubscribePopout"));
		EngineHost.RegisterPrefab("GUI/CreditsPage", () =>
		{
			GameObject go = Popout("CreditsPage");
			Build.Text(go.transform, "creditsText", "Made by Example Game Studio");
			return go;
		});
	}

	// A chapter's map: road 0 holds one button per level of Map/pol2_levels, each side road ("R-1") the level R then its sub-levels.
	static GameObject MapPrefab(string name, int first)
	{
		JObject levels = JObject.Parse(Resources.Load<TextAsset>("Map/pol2_levels").text);
		HashSet<int> gifts = new HashSet<int>(Resources.Load<TextAsset>("Data/giftbox").text.Split('\n').Skip(1)
			.Where(l => l.Trim().Length > 0).Select(l => int.Parse(l.Trim())));
		POLMap map = Build.Obj(name, null, typeof(RectTransform), typeof(CanvasGroup)).AddComponent<POLMap>();
		POLMapRoadData road = new POLMapRoadData();
		map.mapRoadData.Add(road);
		int count = levels[first.ToString()]["levels"].Count(l => (string)l != "");
		for (int i = 0; i < count; i++)
			road.mapLocations.Add(MapButton(map.transform, first + i, 0, gifts.Contains(first + i), new Vector2(60 * i, 0)));
		foreach (JProperty p in levels.Properties().Where(p => p.Name.EndsWith("-1")))
		{
			int root = int.Parse(p.Name.Split('-')[0]);
			if (root < first || root >= first + count) continue;
			POLMapRoadData side = new POLMapRoadData();
			side.mapLocations.Add(road.mapLocations[root - first]);
			for (int s = 1; s <= p.Value["levels"].Count(); s++)
				side.mapLocations.Add(MapButton(map.transform, root, s, false, new Vector2(60 * (root - first), -50 * s)));
			map.mapRoadData.Add(side);
		}
		return map.gameObject;
	}

	// A level button named after the number the player reads ("Level4", "Level4-1"); sub-levels get their index from the map.
	static POLMapButton MapButton(Transform map, int root, int sub, bool gift, Vector2 position)
	{
		string number = (root % 100 + 1) + (sub > 0 ? "-" + sub : "");
		POLMapButton b = Build.Obj("Level" + number, map, typeof(Image), typeof(Button)).AddComponent<POLMapButton>();
		((RectTransform)b.transform).anchoredPosition = position;
		if (sub == 0) b.levelRootIndex = root;
		b.title = Build.Text(b.transform, "title", number);
		b.star1 = Build.Child<Image>(b.transform, "star1");
		b.star2 = Build.Child<Image>(b.transform, "star2");
		b.star3 = Build.Child<Image>(b.transform, "star3");
		b.icon = Build.Child<Image>(b.transform, "icon");
		b.percentText = Build.Text(b.transform, "percentText");
		b.percentText.gameObject.SetActive(false);
		if (gift)
		{
			POLGiftButton g = Build.Obj("Gift" + number, b.transform, typeof(Image), typeof(Button)).AddComponent<POLGiftButton>();
			g.concurencyNum = 10;
			g.energyNum = 5;
			g.rewardScalor = 1.5f;
			DOTweenAnimation a = g.gameObject.AddComponent<DOTweenAnimation>();
			a.animationType = DOTweenAnimationType.Scale;
			a.endValueV3 = Vector3.one * 1.2f;
			a.loops = -1;
			a.loopType = LoopType.Yoyo;
			b.gift = g.gameObject;
		}
		return b;
	}

	// The gift popouts: a POLPopoutController popout with POLRewardPopControl's two reward panels.
	static GameObject GiftPopout(string name)
	{
		GameObject go = Popout(name);
		POLRewardPopControl r = go.AddComponent<POLRewardPopControl>();
		r.noCharTransform = Build.Obj("noChar", go.transform, typeof(RectTransform)).transform;
		r.charTransform = Build.Obj("char", go.transform, typeof(RectTransform)).transform;
		r.noChar_currency2Text = Build.Text(r.noCharTransform, "noChar_currency2Text");
		r.noChar_energyText = Build.Text(r.noCharTransform, "noChar_energyText");
		r.noChar_lightText = Build.Text(r.noCharTransform, "noChar_lightText");
		r.char_currency2Text = Build.Text(r.charTransform, "char_currency2Text");
		r.char_energyText = Build.Text(r.charTransform, "char_energyText");
		r.char_lightText = Build.Text(r.charTransform, "char_lightText");
		r.char_spriteRenenderer = Build.Child<Image>(r.charTransform, "char_sprite");
		return go;
	}
}
