using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Splash()
	{
		GameObject go = Build.Obj("Splash", Canvas());
		Animator anim = go.AddComponent<Animator>();
		anim.enabled = false;
		anim.clipLength = 2f;
		anim.clipEndEvent = "LoadFirstScreen";
		go.AddComponent<SplashScene>();
		Build.Text(go.transform, "Logo", "Path of Light");
	}

	static void Home()
	{
		Transform canvas = Canvas();
		Build.Obj("InitSDK", null, typeof(InitSDK));
		Build.Obj("POLGameManager", null, typeof(POLGameManager));
		Build.Text(canvas, "Title", "Path of Light");
		Build.Button(canvas, "PlayButton", () => POLLoadingSceneController.LoadScene("POLMap"));
	}

	static void AnimationScene()
	{
		Build.Fill(Build.Obj("AnimationScene", Canvas()).AddComponent<POLAnimationScene>());
	}

	// POLStatus: the map opened as the status page (isOpenedByStatus: entering a level asks before leaving the current one)
	static void Status()
	{
		Map();
		UnityEngine.Object.FindObjectOfType<POLMapUIController>().isOpenedByStatus = true;
	}

	static void TestLoad()
	{
		Canvas();
		Build.Obj("TestLoad", null, typeof(TEST_POLLoad));
		Build.Obj("TestMove", null, typeof(SpriteRenderer), typeof(TEST_MOVE));
	}

	static void Tree()
	{
		Transform canvas = Canvas();
		POLTreeController ctrl = Build.Obj("TreeController", canvas).AddComponent<POLTreeController>();
		ctrl.currentTree = Build.Child<POLTree>(canvas, "Tree");
		for (int i = 0; i < 3; i++)
		{
			Button fruit = Build.Button(ctrl.currentTree.transform, "Fruit" + i, null);
			Build.Child<Image>(fruit.transform, "LightBubble");
			Build.Child<Image>(fruit.transform, "Body");
			ctrl.currentTree.fruits.Add(fruit.gameObject.AddComponent<POLFruit>());
		}
		ctrl.openFruitMagic = Build.Obj("OpenFruitMagic", canvas, typeof(ParticleSystem), typeof(ROParticleController)).transform;
		Build.Obj("Glow", ctrl.openFruitMagic, typeof(SpriteRenderer)).AddComponent<ROSortingLayerOverride>().layerName = "Effects";
		ctrl.openFruitMagic.gameObject.SetActive(false);
		ctrl.infoPage = Build.Fill(Build.Child<POLRewardTreeInfoPage>(canvas, "InfoPage"));
		GameObject info = ctrl.infoPage.gameObject;
		Build.Button(info.transform, "InfoCloseButton", () => info.SetActive(false));
		info.SetActive(false);
		Build.Button(canvas, "InfoButton", () => info.SetActive(true));
		Build.Fill(ctrl);
		Build.Button(canvas, "GrowFruitButton", ctrl.GrowFruitWithLightsTapped);
		Build.Button(canvas, "GrowTreeButton", ctrl.GrowTreeWithLightsTapped);
		Build.Button(canvas, "GrowFruitsVideoButton", ctrl.GrowFruitsWithVideoAdTapped);
		Build.Button(canvas, "LessTimeVideoButton", ctrl.LessTimeWithVideoAdTapped);
		Button back = Build.Button(canvas, "BackButton", ctrl.BackButtonTapped);
		back.GetComponent<Image>().sprite = Build.Sprite("back");
		back.gameObject.AddComponent<ROButtonExtendTouch>().size = new Vector2(200, 200);
	}
}

public static partial class Prefabs
{
	static void RegisterCommon()
	{
		EngineHost.RegisterPrefab("Music/bgm", () => Build.Fill(Build.Obj("bgm").AddComponent<POLAudioManager>()).gameObject);
		EngineHost.RegisterPrefab("GUI/PopoutAlert", () => Popout("PopoutAlert"));
		EngineHost.RegisterPrefab("GUI/PopoutMessage", () => Popout("PopoutMessage"));
		EngineHost.RegisterPrefab("GUI/PopoutStore", Store);
		EngineHost.RegisterPrefab("GUI/SpeechScene", Speech);
	}

	// A popout window of POLPopoutController: title, content, confirm/cancel/close buttons and the share/light lines.
	public static GameObject Popout(string name)
	{
		POLPopoutController p = Build.Obj(name, null, typeof(RectTransform), typeof(Image)).AddComponent<POLPopoutController>();
		p.confirmButton = Build.Button(p.transform, "ConfirmButton", p.ConfirmTapped);
		p.confirmText = Build.Text(p.confirmButton.transform, "confirmText", "OK");
		p.cancelButton = Build.Button(p.transform, "CancelButton", p.CancelTapped);
		Build.Button(p.transform, "CloseButton", p.CloseTapped);
		return Build.Fill(p).gameObject;
	}

	static GameObject Store()
	{
		POLPopoutStore s = Build.Obj("PopoutStore", null, typeof(RectTransform), typeof(Image)).AddComponent<POLPopoutStore>();
		Build.Text(s.transform, "Title", "STORE");
		Build.Button(s.transform, "CloseButton", s.CloseTapped);
		return s.gameObject;
	}

	static GameObject Speech()
	{
		POLSpeechScene s = Build.Obj("SpeechScene", null, typeof(RectTransform)).AddComponent<POLSpeechScene>();
		Build.Fill(s);
		Build.Button(s.transform, "NextButton", s.NextTapped);
		return s.gameObject;
	}
}
