// Not Unity's: the host's tap and screen listing, standing in for the touch screen and Unity's input module.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public static class UIHost
	{
		public static bool Tap(GameObject go)
		{
			EventSystem es = EventSystem.current;
			if (es == null || go == null || !go.activeInHierarchy || Blocked(go)) return false;
			GameObject target = UsableButton(go) != null || UsableDropdown(go) != null ? go : PointerTarget(go);
			if (target == null) return false;
			Selectable s = target.GetComponentInParent<Selectable>();
			if (es.currentSelectedGameObject != (s != null ? s.gameObject : null)) es.SetSelectedGameObject(null);
			Button b = UsableButton(target);
			if (b != null && b.navigation.mode != Navigation.Mode.None) es.SetSelectedGameObject(target);
			var data = new PointerEventData(es) { position = ScreenPoint(target, target.transform.position) };
			foreach (var h in Handlers(target).OfType<IPointerDownHandler>().ToList()) h.OnPointerDown(data);
			foreach (var h in Handlers(target).OfType<IPointerUpHandler>().ToList()) h.OnPointerUp(data);
			foreach (var h in Handlers(target).OfType<IPointerClickHandler>().ToList()) h.OnPointerClick(data);
			if (b != null) b.onClick.Invoke();
			// a dropdown opened and its next option chosen
			Dropdown d = UsableDropdown(target);
			if (d != null && d.options.Count > 0) d.value = (d.value + 1) % d.options.Count;
			return true;
		}

		public static GameObject FindTappable(string name)
		{
			return EngineHost.AllObjects().Where(go => go.name == name && go.activeInHierarchy && !Blocked(go)
				&& (UsableButton(go) != null || UsableDropdown(go) != null || PointerTarget(go) != null)).LastOrDefault();
		}

		public static IEnumerable<string> Describe()
		{
			foreach (GameObject go in EngineHost.AllObjects().ToList())
			{
				if (!go.activeInHierarchy) continue;
				Text t = go.GetComponent<Text>();
				if (t != null && t.enabled && t.text.Length > 0 && t.color.a > 0 && Alpha(go) > 0)
					yield return "text " + go.name + ": " + t.text.Replace("\n", " ");
				if (Blocked(go)) continue;
				if (UsableButton(go) != null) yield return "button " + go.name;
				else if (UsableDropdown(go) != null) yield return "dropdown " + go.name + ": " + go.GetComponent<Dropdown>().shownText;
				else if (PointerTarget(go) != null) yield return "[" + go.name + "]";
			}
		}

		internal static bool Tappable(GameObject go)
		{
			if (!go.activeInHierarchy || Blocked(go)) return false;
			Selectable s = go.GetComponent<Selectable>();
			return s != null && s.isActiveAndEnabled || Handlers(go).Any();
		}

		internal static Rect ScreenRect(GameObject go)
		{
			var rt = go.transform as RectTransform;
			Vector2 a = ScreenPoint(go, rt != null ? rt.TransformPoint(rt.rect.min) : go.transform.position);
			Vector2 b = ScreenPoint(go, rt != null ? rt.TransformPoint(rt.rect.max) : go.transform.position);
			return new Rect(a, b - a);
		}

		static Vector2 ScreenPoint(GameObject go, Vector3 world)
		{
			Canvas c = go.GetComponentInParent<Canvas>();
			Camera cam = c != null ? c.worldCamera : null;
			return cam != null ? (Vector2)cam.WorldToScreenPoint(world) : (Vector2)world;
		}

		static Button UsableButton(GameObject go)
		{
			Button b = go.GetComponent<Button>();
			return b != null && b.isActiveAndEnabled && b.IsInteractable() ? b : null;
		}

		static Dropdown UsableDropdown(GameObject go)
		{
			Dropdown d = go.GetComponent<Dropdown>();
			return d != null && d.isActiveAndEnabled && d.IsInteractable() ? d : null;
		}

		static IEnumerable<IEventSystemHandler> Handlers(GameObject go) => go.GetComponents<Component>()
			.Where(c => c is IPointerDownHandler || c is IPointerUpHandler || c is IPointerClickHandler)
			.Where(c => !(c is Behaviour bh) || bh.enabled).Cast<IEventSystemHandler>();

		static GameObject PointerTarget(GameObject go)
		{
			if (Handlers(go).Any()) return go;
			if (go.GetComponent<Button>() == null) return null;
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf && Handlers(child.gameObject).Any()) return child.gameObject;
			return null;
		}

		static bool Blocked(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled && !g.blocksRaycasts) return true;
			}
			return false;
		}

		static float Alpha(GameObject go)
		{
			float a = 1f;
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled) a *= g.alpha;
			}
			return a;
		}
	}
}
