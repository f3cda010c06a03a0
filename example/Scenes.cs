using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The scenes, built in code with the components and wiring the scene files hold. Each scene's builder lives in its own file.
public static partial class Scenes
{
	public const string First = "POLEmptySceneForPreloading";

	public static void Register()
	{
		EngineHost.RegisterScene(First, () => Build.Obj("Preloader", null, typeof(POLEmptySceneForPreloadingScript)));
		EngineHost.RegisterScene("SplashScene", Splash);
		EngineHost.RegisterScene("POLHome", Home);
		EngineHost.RegisterScene("POLAnimationScene", AnimationScene);
		EngineHost.RegisterScene("POLStatus", Status);
		EngineHost.RegisterScene("testLoad", TestLoad);
		EngineHost.RegisterScene("POLMap", Map);
		EngineHost.RegisterScene("t5", () => Level(false));
		EngineHost.RegisterScene("t6", () => Level(true));
		EngineHost.RegisterScene("POLTree", Tree);
	}

	// What every scene holds: the main camera, the EventSystem and a Canvas (returned) for its UI.
	public static Transform Canvas(string name = "Canvas")
	{
		GameObject cam = Build.Obj("Main Camera", null, typeof(Camera));
		cam.tag = "MainCamera";
		Build.Obj("EventSystem", null, typeof(EventSystem));
		Canvas canvas = Build.Obj(name, null, typeof(RectTransform)).AddComponent<Canvas>();
		canvas.worldCamera = cam.GetComponent<Camera>();
		return canvas.transform;
	}
}

// The prefabs that scripts load from Resources or that scenes hold, built in code as the prefab files would be.
public static partial class Prefabs
{
	public static void Register()
	{
		RegisterCommon();
		RegisterMaps();
		RegisterLevels();
	}
}
