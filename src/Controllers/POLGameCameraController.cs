/*
 * Switches the camera's vintage filter preset and the background music between a tense and a
 * normal mood, and shows a glitch effect that a coroutine switches off again after a delay.
 */
using UnityEngine;
using System.Collections;
using Colorful;
using DG.Tweening;

public class POLGameCameraController : MonoBehaviour
{
	public Colorful.VintageFast vintageFilter;
	public Glitch glitch;

	public void ChangeToTenseMood()
	{
		// Endless mode keeps its current look and music; only the tense switch has this check, the
		// normal switch does not.
		if (PersistentSingleton<POLGameManager>.Instance.isEndlessMode)
		{
			return;
		}

		vintageFilter.Filter = Vintage.InstragramFilter.Willow;

		DOTween.To(()=> vintageFilter.Amount, x=> vintageFilter.Amount = x, 1, 0.3f);
		PersistentSingleton<POLGameManager>.Instance.audioManager.ChangeMusicTo("TENSE");
	}

	public void ChangeToNormalMood()
	{
		vintageFilter.Filter = Vintage.InstragramFilter.Brannan;

		DOTween.To(() => vintageFilter.Amount, x => vintageFilter.Amount = x, 1, 1f);
		PersistentSingleton<POLGameManager>.Instance.audioManager.ChangeMusicTo("GAME");
	}

	public void Glitch()
	{
		glitch.enabled = true;

		// Calling Glitch again while a stop is pending starts a second coroutine, and the earlier
		// one still disables the effect on time.
		StartCoroutine(IEStopGlitchWithDelay(0.7f));
	}

	public IEnumerator IEStopGlitchWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);

		glitch.enabled = false;
	}
}
