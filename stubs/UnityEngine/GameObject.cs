// Stand-in for UnityEngine (Unity engine): GameObject, Component and Behaviour with Unity's activation rules.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> comps = new List<Component>();
		[NonSerialized] internal bool isPrefab, deferred;
		[NonSerialized] internal string scene;
		[NonSerialized] Transform _transform;
		bool _active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, typeof(Transform), true) { }
		internal GameObject(string name, Type transformType, bool register)
		{
			_name = name;
			EngineHost.Register(this);
			_transform = (Transform)Activator.CreateInstance(transformType, true);
			Attach(_transform);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			comps.Add(c);
		}
		public Transform transform => _transform;
		public GameObject gameObject => this;
		public bool activeSelf => _active;
		public bool activeInHierarchy => _active && (_transform.parentT == null || _transform.parentT.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (_active == value) return;
			bool was = activeInHierarchy;
			_active = value;
			if (was != activeInHierarchy) EngineHost.SyncTree(this);
		}

		internal void SetScene(string s)
		{
			scene = s;
			foreach (Transform c in _transform.children) c.gameObject.SetScene(s);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform)) return MakeRectTransform();
			if (typeof(Transform).IsAssignableFrom(type)) return _transform;
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			Cloner.InitSerialized(c);
			Attach(c);
			c.Sync();
			return c;
		}

		RectTransform MakeRectTransform()
		{
			if (_transform is RectTransform rt) return rt;
			Transform old = _transform;
			rt = new RectTransform { go = this, lp = old.lp, lr = old.lr, ls = old.ls, parentT = old.parentT, children = old.children };
			if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
			foreach (Transform c in rt.children) c.parentT = rt;
			comps[comps.IndexOf(old)] = rt;
			_transform = rt;
			old.destroyed = true;
			return rt;
		}

		public Component GetComponent(Type type) => comps.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component[] GetComponents(Type type) => comps.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();

		IEnumerable<Component> InChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			foreach (Component c in comps.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			foreach (Transform t in _transform.children.ToArray())
				foreach (Component c in t.gameObject.InChildren(type, includeInactive)) yield return c;
		}
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => InChildren(type, includeInactive).FirstOrDefault();
		public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => InChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = _transform; t != null; t = t.parentT)
				if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent(type) is Component c) return c;
			return null;
		}
		public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));

		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in EngineHost.AllObjects())
			{
				if (!go.activeInHierarchy || go.name != parts[^1]) continue;
				Transform t = go._transform;
				int i = parts.Length - 2;
				for (; i >= 0 && t.parentT != null && t.parentT.name == parts[i]; i--) t = t.parentT;
				if (i < 0 && (!name.StartsWith("/") || t.parentT == null)) return go;
			}
			return null;
		}

		public void SendMessage(string methodName, SendMessageOptions options) => EngineHost.Send(this, methodName, null, false, options, false);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => EngineHost.Send(this, methodName, value, value != null, options, false);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => EngineHost.Send(this, methodName, null, false, options, true);
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		[NonSerialized] internal bool awoken, live, started;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string t) => go.tag == t;
		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => go.BroadcastMessage(methodName, options);

		internal virtual bool EnabledSelf => true;

		internal void Sync()
		{
			if (destroyed || go == null || go.isPrefab || go.deferred) return;
			bool act = go.activeInHierarchy;
			if (act && !awoken)
			{
				awoken = true;
				EngineHost.Call(this, "Awake");
				if (destroyed) return;
				act = go.activeInHierarchy;
			}
			bool want = act && EnabledSelf;
			if (want != live)
			{
				live = want;
				EngineHost.Call(this, want ? "OnEnable" : "OnDisable");
			}
			if (!act && this is MonoBehaviour mb) mb.StopAllCoroutines();
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] bool _enabled = true;
		public bool enabled
		{
			get => _enabled;
			set { if (_enabled == value) return; _enabled = value; Sync(); }
		}
		internal override bool EnabledSelf => _enabled;
		public bool isActiveAndEnabled => _enabled && go != null && go.activeInHierarchy;
	}
}
