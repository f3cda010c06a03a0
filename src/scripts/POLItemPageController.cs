using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class POLItemPageController : MonoBehaviour, POLJoystickerController.JoystickerFocusReceiver
{
	public Sprite[] itemImages;

	public ScrollRect scrollRect;
	public Transform itemButtonPrefab;
	public Image itemImage;
	public Text nameText;
	public Text desText;
	public Button backButton;

	void Start()
	{
		// the share popout holds this component only for itemImages
		if (scrollRect == null)
		{
			return;
		}

		List<GameDataEditor.GDEItemData> items = PersistentSingleton<POLGameManager>.Instance.playerData.items;
		int shownNum = 0;
		for (int i = 0; i < items.Count && i < POLGameDataCenter.GetMaxItemNum(); i++)
		{
			if (!items[i].owned)
			{
				continue;
			}
			int index = i;
			Transform button = Instantiate(itemButtonPrefab);
			button.gameObject.name = "Item" + i;
			button.parent = scrollRect.content;
			button.localScale = Vector3.one;
			button.localPosition = new Vector3(shownNum * 120, 0, 0);
			button.GetComponent<Image>().sprite = ItemImage(i);
			button.GetComponent<Button>().onClick.AddListener(() =>
				{
					ShowItem(index);
				});
			if (shownNum == 0)
			{
				ShowItem(i);
			}
			shownNum++;
		}
	}

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape) && !POLPopoutController.isShowingPopout)
		{
			POLMapUIController.Instance.BackToMapButtonTapped();
		}
	}

	public void OnGameControllerFocus()
	{
		List<Button> buttons = new List<Button>(GetComponentsInChildren<Button>());
		POLJoystickerController.Instance.FocusButtons(buttons, backButton);
	}

	public void OnGameControllerLostFocus()
	{
	}

	Sprite ItemImage(int index)
	{
		return index < itemImages.Length ? itemImages[index] : null;
	}

	public void ShowItem(int index)
	{
		GameDataEditor.GDEItemData item = PersistentSingleton<POLGameManager>.Instance.playerData.items[index];
		itemImage.sprite = ItemImage(index);
		nameText.text = POLGameManager.GetTranslation(item.name);
		desText.text = POLGameManager.GetTranslation(item.des);
		if (item.isNew)
		{
			item.isNew = false;
			PersistentSingleton<POLGameManager>.Instance.playerData.Set_items();
		}
	}
}
