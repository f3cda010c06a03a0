// Stand-in for UnityEngine.EventSystems (Unity engine): the current event system, selection and a plain rectangle raycast.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }
	}

	public class EventSystem : MonoBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();
		GameObject selected;

		public static EventSystem current
		{
			get => systems.Count > 0 ? systems[0] : null;
			set
			{
				if (systems.Remove(value)) systems.Insert(0, value);
			}
		}

		public GameObject currentSelectedGameObject => selected;

		public void SetSelectedGameObject(GameObject selected) => this.selected = selected;

		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			var all = new List<GameObject>(EngineHost.AllObjects());
			for (int i = all.Count - 1; i >= 0; i--)
			{
				GameObject go = all[i];
				if (UI.UIHost.Tappable(go) && UI.UIHost.ScreenRect(go).Contains(eventData.position))
					raycastResults.Add(new RaycastResult { gameObject = go });
			}
		}

		void OnEnable() => systems.Add(this);
		void OnDisable() => systems.Remove(this);
		void OnDestroy() => systems.Remove(this);
	}
}
