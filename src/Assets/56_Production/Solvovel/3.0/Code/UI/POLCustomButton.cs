using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class POLCustomButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public Color originalColor;
	public Image changingStateImage;
	public SpriteState spriteState;
	public Button.ButtonClickedEvent onClick;

	bool pressed;

	public void OnPointerDown(PointerEventData eventData)
	{
		pressed = true;
		changingStateImage.color = new Color(originalColor.r * 0.78f, originalColor.g * 0.78f, originalColor.b * 0.78f, originalColor.a);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		changingStateImage.color = originalColor;
		if (pressed)
		{
			pressed = false;
			onClick.Invoke();
		}
	}
}
