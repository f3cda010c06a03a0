using UnityEngine;
using System.Collections;
using DG.Tweening;

public class POLPopoutIntro : MonoBehaviour {
	public CanvasGroup canvasGroup;
	private POLTutorInfo currentTut;

	public void StartTut(POLTutorInfo tut)
	{
		if (currentTut != null) {
			currentTut.gameObject.SetActive(false);
		}
		currentTut = tut;
		gameObject.SetActive(true);
		tut.gameObject.SetActive(true);
		canvasGroup.alpha = 0;
		canvasGroup.DOFade(1f, 0.3f);
	}

	public void CloseButtonTapped()
	{
		if (currentTut != null) {
			currentTut.gameObject.SetActive(false);
			currentTut = null;
		}
		gameObject.SetActive(false);
		POLJoystickerController.Instance.ResumeFocus();
	}

	public void T5ScenenShowTVOSTut(CanvasGroup tut)
	{
		tut.gameObject.SetActive(true);
		tut.alpha = 0;
		tut.DOFade(1f, 0.5f);
		tut.DOFade(0f, 0.5f).SetDelay(3f).OnComplete(() => {
			tut.gameObject.SetActive(false);
		});
	}
}
