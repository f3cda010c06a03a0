using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class POLCustomButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
	public Color originalColor;
	public Image changingStateImage;
	public SpriteState spriteState;
	public Button.ButtonClickedEvent onClick;

	bool pressed;

	public void OnPointerDown(PointerEventData eventData)
	{
		pressed = true;
		if (changingStateImage)
			changingStateImage.color = new Color(originalColor.r * 0.78f, originalColor.g * 0.78f, originalColor.b * 0.78f, originalColor.a);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (changingStateImage)
			changingStateImage.color = originalColor;
		if (pressed)
		{
			pressed = false;
			onClick.Invoke();
		}
	}

	// released off the button: no click
	public void OnPointerExit(PointerEventData eventData)
	{
		pressed = false;
	}
}
