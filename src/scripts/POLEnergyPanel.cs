using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class POLEnergyPanel : MonoBehaviour
{
	public bool firstInputEffected = true;
	public CanvasGroup canvasGroup;
	public Text energyWasteText;
	public UnityEvent eventFinishedAndContinue = new UnityEvent();
	public Transform skillEffectPrefab;
	public Transform playerAddEffectPrefab;

	private int energyWaste = 0;

	public void StartEnergyWasteAnimation()
	{
		energyWaste = PersistentSingleton<POLGameManager>.Instance.GetCurrentEnergyWaste();
		if (energyWasteText != null)
		{
			energyWasteText.text = "-" + energyWaste;
		}
		canvasGroup.alpha = 0;
		canvasGroup.DOFade(1f, 0.5f).OnComplete(() => {
			eventFinishedAndContinue.Invoke();
		});
	}

	public void PlayButtonTapped()
	{
		POLGameManager manager = PersistentSingleton<POLGameManager>.Instance;
		if (manager.useEnergy && energyWaste > 0)
		{
			if (manager.playerData.energy < energyWaste)
			{
				POLGameController.Instance.isGamePaused = true;
				POLGameController.Instance.canProcessingInput = false;
				POLGameController.Instance.uiController.energyNotEnoughTransform.gameObject.SetActive(true);
				Time.timeScale = 0f;
				return;
			}
			manager.playerData.energy -= energyWaste;
			energyWaste = 0;
		}
		canvasGroup.DOKill();
		canvasGroup.DOFade(0f, 0.3f).OnComplete(() => {
			gameObject.SetActive(false);
		});
	}
}
