// Stand-in for UnityEngine (Unity engine): EngineHost, the host's frame loop (life cycle, coroutines, timers, destroys, scene loads), Time and Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal const string DontDestroyScene = "DontDestroyOnLoad";
		internal class Invocation { public MonoBehaviour owner; public string method; public float at, rate; public bool done; }
		static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly List<(string name, LoadSceneMode mode)> pendingLoads = new List<(string, LoadSceneMode)>();
		internal static readonly List<string> loadedScenes = new List<string>();
		static List<GameObject> building;
		static string buildingScene;
		static int prefabDepth;
		internal static int cloning;
		static string persistentDataPath = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), "save");

		public static string ActiveSceneName { get; private set; } = "";
		public static string PersistentDataPath { get => persistentDataPath; set { persistentDataPath = value; PlayerPrefs.DropCache(); } }

		public static void Reset()
		{
			foreach (GameObject go in AllObjects()) if (go.transform.parentT == null) DestroyNow(go);
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); scenes.Clear();
			prefabBuilders.Clear(); prefabs.Clear(); pendingLoads.Clear(); loadedScenes.Clear();
			building = null; prefabDepth = 0; cloning = 0; ActiveSceneName = "";
			Time.Reset(); Input.Clear(); PlayerPrefs.DropCache(); Resources.cache.Clear();
			DG.Tweening.DOTween.HostReset();
		}

		public static void RegisterScene(string name, Action build) => scenes[name] = build;
		public static void RegisterPrefab(string resourcePath, Func<GameObject> build) { prefabBuilders[resourcePath] = build; prefabs.Remove(resourcePath); }
		internal static GameObject Prefab(string path)
		{
			if (prefabs.TryGetValue(path, out GameObject p)) return p;
			return prefabBuilders.TryGetValue(path, out var b) ? prefabs[path] = BuildPrefab(b) : null;
		}
		public static GameObject BuildPrefab(Func<GameObject> build)
		{
			prefabDepth++;
			try { return build(); } finally { prefabDepth--; }
		}
		public static void StartScene(string name) => LoadNow(name, LoadSceneMode.Single);
		public static IEnumerable<GameObject> AllObjects() => objects.Where(o => !o.destroyed).ToArray();
		internal static bool Building => building != null;

		internal static void Register(GameObject go)
		{
			if (prefabDepth > 0) { go.isPrefab = true; return; }
			go.scene = building != null ? buildingScene : ActiveSceneName;
			go.deferred = building != null || cloning > 0;
			objects.Add(go);
			building?.Add(go);
		}

		internal static void SyncTree(GameObject go)
		{
			if (go.isPrefab || go.deferred) return;
			foreach (Component c in go.comps.ToArray()) c.Sync();
			foreach (Transform t in go.transform.children.ToArray()) SyncTree(t.gameObject);
		}

		public static void Run(float seconds, float deltaTime = 1f / 30f)
		{
			for (float end = Time.unscaledTime + seconds - deltaTime * 0.001f; Time.unscaledTime < end;) Frame(deltaTime);
		}

		public static void Frame(float deltaTime = 1f / 30f)
		{
			Time.Advance(deltaTime);
			Input.Latch();
			var comps = new List<Component>();
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && !go.deferred) comps.AddRange(go.comps);
			foreach (Component c in comps)
				if (c.live && !c.started && !c.destroyed) { c.started = true; Call(c, "Start"); }
			foreach (Component c in comps) if (c.live && c.started && !c.destroyed) Call(c, "Update");
			foreach (Component c in comps) if (c.live && c.started && !c.destroyed) Call(c, "LateUpdate");
			RunCoroutines(false);
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.done || i.owner.destroyed) { i.done = true; continue; }
				if (Time.time < i.at) continue;
				if (i.rate > 0) i.at += i.rate; else i.done = true;
				Invoke(i.owner, i.method, null, false);
			}
			invokes.RemoveAll(i => i.done);
			DG.Tweening.DOTween.HostTick(Time.deltaTime, Time.unscaledDeltaTime);
			Physics2DHost.Step(Time.deltaTime);
			RunCoroutines(true);
			var due = destroys.Where(d => d.at <= Time.time).ToList();
			destroys.RemoveAll(d => d.at <= Time.time);
			foreach (var d in due) DestroyNow(d.obj);
			objects.RemoveAll(o => o.destroyed);
			var loads = pendingLoads.ToList();
			pendingLoads.Clear();
			foreach (var l in loads) LoadNow(l.name, l.mode);
		}

		public static void PressKey(KeyCode key) => Input.pendingKeys.Add(key);
		public static void SetMouse(bool down, Vector3 position) { Input.pendingMouse = down; Input.pendingPosition = position; }

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static MethodInfo Method(Type type, string name, int args)
		{
			if (methods.TryGetValue((type, name, args), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(Object); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethodDefinition);
			return methods[(type, name, args)] = m;
		}
		internal static void Call(Component c, string name)
		{
			if (Method(c.GetType(), name, 0) == null) return;
			if (Invoke(c, name, null, false) is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
		}
		internal static object Invoke(Component c, string name, object arg, bool hasArg)
		{
			MethodInfo m = Method(c.GetType(), name, hasArg ? 1 : 0) ?? Method(c.GetType(), name, hasArg ? 0 : 1);
			if (m == null) return null;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { hasArg ? arg : Default(m.GetParameters()[0].ParameterType) };
			try { return m.Invoke(c, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (ArgumentException e) { LogException(e); }
			return null;
		}
		static object Default(Type t) => t.IsValueType ? Activator.CreateInstance(t) : null;
		internal static void LogException(Exception e) => Console.Error.WriteLine(e);

		internal static void Send(GameObject go, string method, object arg, bool hasArg, SendMessageOptions options, bool broadcast)
		{
			bool any = false;
			if (go.activeInHierarchy)
				foreach (MonoBehaviour mb in broadcast ? go.GetComponentsInChildren<MonoBehaviour>() : go.GetComponents<MonoBehaviour>())
				{
					if (Method(mb.GetType(), method, 0) == null && Method(mb.GetType(), method, 1) == null) continue;
					any = true;
					Invoke(mb, method, arg, hasArg);
				}
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		internal static void Step(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (!more || co.done) { co.done = true; return; }
			object y = co.routine.Current;
			co.wait = y;
			co.waitFrame = Time.frameCount;
			if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
			else if (y is IEnumerator e && !(y is CustomYieldInstruction)) co.wait = co.owner.StartCoroutine(e);
		}
		static bool Ready(Coroutine co, bool endOfFrame)
		{
			if (co.wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			switch (co.wait)
			{
				case WaitForSeconds _: return Time.time >= co.waitUntil;
				case Coroutine c: return c.done;
				case CustomYieldInstruction c: return !c.keepWaiting;
				case WWW w: return w.isDone;
				default: return Time.frameCount > co.waitFrame;
			}
		}
		static void RunCoroutines(bool endOfFrame)
		{
			var ran = new HashSet<Coroutine>();
			for (bool again = true; again;)
			{
				again = false;
				foreach (Coroutine co in coroutines.ToArray())
					if (!co.done && !ran.Contains(co) && Ready(co, endOfFrame)) { ran.Add(co); Step(co); again = true; }
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject g && g.isPrefab || obj is Component c && c.go.isPrefab) { DestroyNow(obj); return; }
			destroys.Add((obj, Time.time + delay));
		}
		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject go)
			{
				DestroyTree(go);
				go.transform.parentT?.children.Remove(go.transform);
				go.transform.parentT = null;
			}
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
			else if (obj is Component c) { Kill(c); c.go.comps.Remove(c); }
			else obj.destroyed = true;
		}
		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.comps.ToArray()) Kill(c);
			foreach (Transform t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
			go.destroyed = true;
		}
		static void Kill(Component c)
		{
			if (c.destroyed) return;
			if (c.live) { c.live = false; Call(c, "OnDisable"); }
			if (c.awoken) Call(c, "OnDestroy");
			c.destroyed = true;
			if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
		}

		internal static void LoadScene(string name, LoadSceneMode mode)
		{
			if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
			pendingLoads.Add((name, mode));
		}
		internal static bool UnloadScene(string name)
		{
			if (!loadedScenes.Remove(name)) return false;
			foreach (GameObject go in AllObjects()) if (go.scene == name && go.transform.parentT == null) ScheduleDestroy(go, 0);
			return true;
		}
		static void LoadNow(string name, LoadSceneMode mode)
		{
			if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject go in AllObjects()) if (go.scene != DontDestroyScene && go.transform.parentT == null) DestroyNow(go);
				objects.RemoveAll(o => o.destroyed);
				loadedScenes.Clear();
				ActiveSceneName = name;
			}
			loadedScenes.Add(name);
			var list = new List<GameObject>();
			var (prev, prevScene) = (building, buildingScene);
			(building, buildingScene) = (list, name);
			try { build(); } finally { (building, buildingScene) = (prev, prevScene); }
			foreach (GameObject go in list) go.deferred = building != null;
			if (building != null) { building.AddRange(list); return; }
			foreach (GameObject go in list) foreach (Component c in go.comps.ToArray()) c.Sync();
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup => unscaledTime;
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }
		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
		internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; timeScale = 1f; frameCount = 0; }
	}

	public static class Input
	{
		internal static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>(), upKeys = new HashSet<KeyCode>();
		internal static bool pendingMouse, mouse, mouseUp;
		internal static Vector3 pendingPosition;
		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition { get; private set; }
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static bool GetKeyUp(KeyCode key) => upKeys.Contains(key);
		public static bool GetMouseButton(int button) => button == 0 && mouse;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
		internal static void Latch()
		{
			upKeys = keys;
			keys = pendingKeys;
			pendingKeys = new HashSet<KeyCode>();
			mouseUp = !pendingMouse && mouse;
			mouse = pendingMouse;
			mousePosition = pendingPosition;
		}
		internal static void Clear() { pendingKeys.Clear(); keys.Clear(); upKeys.Clear(); pendingMouse = mouse = mouseUp = false; pendingPosition = Vector3.zero; mousePosition = Vector3.zero; }
	}
}
