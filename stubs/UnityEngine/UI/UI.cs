// Stand-in for UnityEngine.UI (Unity UI): the UI components hold their state and draw nothing; Canvas and CanvasGroup too.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : MonoBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		public virtual Color color { get => m_Color; set => m_Color = value; }
	}

	public class Image : Graphic
	{
		[SerializeField] Sprite m_Sprite;
		public bool preserveAspect;
		public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
	}

	public class Text : Graphic
	{
		[SerializeField] string m_Text = "";
		public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
	}

	[RequireComponent(typeof(RectTransform))]
	public class GraphicRaycaster : MonoBehaviour { }

	[Serializable]
	public struct Navigation
	{
		public enum Mode { None = 0, Automatic = 3 }
		public Mode mode;
	}

	[Serializable]
	public struct ColorBlock
	{
		public Color highlightedColor;
	}

	public struct SpriteState { }

	[RequireComponent(typeof(RectTransform))]
	public class Selectable : MonoBehaviour
	{
		public enum Transition { ColorTint }

		[SerializeField] bool m_Interactable = true;
		[SerializeField] Navigation m_Navigation = new Navigation { mode = Navigation.Mode.Automatic };
		[SerializeField] Transition m_Transition = Transition.ColorTint;
		[SerializeField] ColorBlock m_Colors = new ColorBlock { highlightedColor = new Color(245f / 255f, 245f / 255f, 245f / 255f) };
		[SerializeField] SpriteState m_SpriteState;

		public bool interactable { get => m_Interactable; set => m_Interactable = value; }
		public Navigation navigation { get => m_Navigation; set => m_Navigation = value; }
		public Transition transition { get => m_Transition; set => m_Transition = value; }
		public ColorBlock colors { get => m_Colors; set => m_Colors = value; }
		public SpriteState spriteState { get => m_SpriteState; set => m_SpriteState = value; }

		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled && !g.interactable) return false;
			}
			return true;
		}
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
	}

	public class Slider : Selectable
	{
		[SerializeField] float m_Value;
		public float value { get => m_Value; set => m_Value = Math.Clamp(value, 0f, 1f); }
	}

	public class Dropdown : Selectable
	{
		public class OptionData
		{
			public string text;
			public OptionData(string text) { this.text = text; }
		}
		public class DropdownEvent : UnityEvent<int> { }

		[SerializeField] int m_Value;
		public List<OptionData> options = new List<OptionData>();
		public DropdownEvent onValueChanged = new DropdownEvent();
		// the option the closed dropdown shows
		internal string shownText = "";
		public int value
		{
			get => m_Value;
			set
			{
				if (m_Value == value) return;
				m_Value = value;
				RefreshShownValue();
				onValueChanged.Invoke(value);
			}
		}
		public void RefreshShownValue() => shownText = m_Value >= 0 && m_Value < options.Count ? options[m_Value].text : "";
	}

	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : MonoBehaviour
	{
		[SerializeField] RectTransform m_Content;
		public RectTransform content { get => m_Content; set => m_Content = value; }
	}
}
