using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class POLStorePage : MonoBehaviour, POLJoystickerController.JoystickerFocusReceiver
{
	public Text lightText;
	public Text currency2Text;
	public Button backButton;

	void OnEnable()
	{
		lightText.text = PersistentSingleton<POLGameManager>.Instance.playerData.numberOfLightBottle + string.Empty;
		currency2Text.text = PersistentSingleton<POLGameManager>.Instance.playerData.currency2 + string.Empty;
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
}
