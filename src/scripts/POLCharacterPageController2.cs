using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class POLCharacterPageController2 : MonoBehaviour, POLJoystickerController.JoystickerFocusReceiver
{
	public ScrollRect scrollRect;
	public Transform characterButtonPrefab;
	public Image characterImage;
	public Text nameText;
	public Text desText;
	public Button buyButton;
	public Text priceText;
	public Button selectButton;
	public Text selectedText;
	public Button backButton;

	int showingIndex;

	void Start()
	{
		POLGameManager manager = PersistentSingleton<POLGameManager>.Instance;
		for (int i = 0; i < manager.characterListResult.Count; i++)
		{
			int index = i;
			Transform button = Instantiate(characterButtonPrefab);
			button.gameObject.name = "Character" + i;
			button.parent = scrollRect.content;
			button.localScale = Vector3.one;
			button.localPosition = new Vector3(i * 120, 0, 0);
			button.GetComponent<Image>().sprite = POLGameDataCenter.GetCharacterIconImage(i);
			button.GetComponent<Button>().onClick.AddListener(() =>
				{
					ShowCharacter(index);
				});
		}

		int showIndex = manager.playerData.selectedSkinIndex;
		if (manager.gotoSkinIndex >= 0)
		{
			showIndex = manager.gotoSkinIndex;
			manager.gotoSkinIndex = -1;
		}
		if (showIndex < 0 || showIndex >= manager.playerData.skins.Count)
		{
			showIndex = 0;
		}
		ShowCharacter(showIndex);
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

	public void ShowCharacter(int index)
	{
		GameDataEditor.GDEPlayerDataData playerData = PersistentSingleton<POLGameManager>.Instance.playerData;
		GameDataEditor.GDECharacterSkinData skin = playerData.skins[index];
		showingIndex = index;

		characterImage.sprite = POLGameDataCenter.GetCharacterStandImage(index);
		nameText.text = POLGameManager.GetTranslation(skin.name);
		desText.text = POLGameManager.GetTranslation(skin.des);

		bool selected = playerData.selectedSkinIndex == index;
		selectButton.gameObject.SetActive(skin.owned && !selected);
		selectedText.gameObject.SetActive(skin.owned && selected);
		buyButton.gameObject.SetActive(!skin.owned && (skin.currency2 > 0 || skin.price > 0));
		priceText.text = (skin.currency2 > 0 ? skin.currency2 : skin.price) + string.Empty;
	}

	public void BuyButtonTapped()
	{
		POLGameManager manager = PersistentSingleton<POLGameManager>.Instance;
		GameDataEditor.GDECharacterSkinData skin = manager.playerData.skins[showingIndex];
		if (skin.owned)
		{
			return;
		}
		if (skin.currency2 > 0)
		{
			if (manager.playerData.currency2 >= skin.currency2)
			{
				manager.playerData.currency2 -= skin.currency2;
				manager.POLSendCoinsChanged();
				CharacterBought();
			}
			else
			{
				manager.POLCurrencyNotEnoughAlert(POLGameDataCenter.POLCurrencyType.POLCurrencyType_Currency2, true);
			}
		}
		else if (skin.price > 0)
		{
			manager.BuySomething(POLGameManager.GetTranslation(skin.name), skin.price, CharacterBought);
		}
	}

	void CharacterBought()
	{
		POLGameManager manager = PersistentSingleton<POLGameManager>.Instance;
		manager.playerData.skins[showingIndex].owned = true;
		manager.playerData.Set_skins();
		manager.POLSendMaxEnergyChanged();
		POLAudioManager.PlayGameEffect(POLAudioManager.Instance.effect_skillUpgrade);
		ShowCharacter(showingIndex);
	}

	public void SelectButtonTapped()
	{
		PersistentSingleton<POLGameManager>.Instance.playerData.selectedSkinIndex = showingIndex;
		ShowCharacter(showingIndex);
	}
}
