/*
 * Enlarges a button's touch area with a child Text of the given size, centered on the button, that
 * acts as the hit target. By default Start calls Expand, which moves the click handling onto a
 * POLCustomButton on that child and disables the original Button. With
 * expandByAddingTextInChildButNotChangeButton set, Start only creates the empty child and leaves
 * the Button alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class ROButtonExtendTouch : MonoBehaviour
{
	public Vector2 size;
	public string originalName = string.Empty;
	public Image buttonImage;
	public bool expandByAddingTextInChildButNotChangeButton;
	public Text expansion;
	
	public void Start()
	{
		if (expandByAddingTextInChildButNotChangeButton)
		{
			var exChild = new GameObject("Expansion");
			exChild.transform.SetParent(transform, true);
			expansion = exChild.AddComponent<Text>();
			expansion.text = string.Empty;
			
			var rectChild = expansion.GetComponent<RectTransform>();
			rectChild.transform.localScale = Vector3.one;
			rectChild.anchorMin = new Vector2(0.5f, 0.5f);
			rectChild.anchorMax = new Vector2(0.5f, 0.5f);
			rectChild.localPosition = new Vector3(0, 0, 0);
			rectChild.gameObject.layer = 3;
			rectChild.anchoredPosition = new Vector2(0, 0);
			rectChild.sizeDelta = this.size;
		}
		else
		{
			Expand();			
		}
	}
	
	public void Expand()
	{
		var but = GetComponent<Button>();
		this.buttonImage = GetComponent<Image>();
		// Image and sprite name are recorded before the Button check, so they are set even when
		// Expand returns early.
		this.originalName = this.buttonImage && this.buttonImage.sprite ? this.buttonImage.sprite.name : string.Empty;
		if (but == null)
		{
			return;
		}
		
		// An expansion created earlier or assigned in the inspector is reused rather than adding a
		// second child.
		if(!this.expansion)
		{
			GameObject go = new GameObject("Expansion");
			go.transform.SetParent(this.transform, true);
			expansion = go.AddComponent<Text>();
		}
		expansion.text = string.Empty;
		
		RectTransform rect = expansion.GetComponent<RectTransform>();
		rect.transform.localScale = Vector3.one;
		rect.anchorMin = new Vector2(0.5f, 0.5f);
		rect.anchorMax = new Vector2(0.5f, 0.5f);
		rect.localPosition = new Vector3(0, 0, 0);
		rect.gameObject.layer = 3;
		rect.anchoredPosition = new Vector2(0, 0);
		rect.sizeDelta = this.size;
		
		var colorChanger = expansion.gameObject.AddComponent<POLCustomButton>();
		colorChanger.originalColor = this.buttonImage ? this.buttonImage.color : Color.white;
		colorChanger.changingStateImage = this.buttonImage;
		colorChanger.spriteState = but.spriteState;
		
		// The POLCustomButton takes over the click handlers, and disabling the Button after it
		// keeps it from handling clicks on its own.
		colorChanger.onClick = but.onClick;
		
		but.enabled = false;
	}
}
