using UnityEngine;
using UnityEngine.UI;

public class POLMapButton : MonoBehaviour
{
	public int levelRootIndex = -1;
	public int levelSubIndex = -1;
	public string overideToLevelName = string.Empty;

	public Text title;
	public Image star1;
	public Image star2;
	public Image star3;
	public Text percentText;
	public Image icon;
	public GameObject gift;

	void Start()
	{
		Button button = GetComponent<Button>();
		Navigation nav = button.navigation;
		nav.mode = Navigation.Mode.None;
		button.navigation = nav;
		button.onClick.AddListener(ButtonTapped);
	}

	public void ButtonTapped()
	{
		if (!enabled)
		{
			return;
		}
		POLMapUIController.Instance.GoToButton(this);
	}

	public void UpdateButtonState()
	{
		GameDataEditor.GDELevelData data = PersistentSingleton<POLGameManager>.Instance.FindLevel(new POLMapLevelInfo(levelRootIndex, levelSubIndex));
		bool locked = data.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.LOCKED);
		bool finished = data.state == POLMapLevelInfo.GetLevelStateString(POLMapLevelInfo.MapLevelState.FINISHED);

		GetComponent<Button>().interactable = !locked;
		icon.gameObject.SetActive(!locked);
		title.color = locked ? new Color(0.5f, 0.5f, 0.5f, 1) : Color.white;
		if (finished)
		{
			percentText.gameObject.SetActive(false);
		}
	}
}
