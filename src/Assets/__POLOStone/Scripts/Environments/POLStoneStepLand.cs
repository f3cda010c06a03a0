/*
 * When correct input is shown, hides the step's body and spawns the pooled correct-effect at its
 * position.
 */
using UnityEngine;

public class POLStoneStepLand : POLStoneStep {
	public override void ShowRightInputAnimation()
	{
		body.gameObject.SetActive (false);
		POLGameObjectPool.Instance.Instantiate(POLGameController.Instance.correctEffectPrefab, body.transform.position, Quaternion.identity);
	}
}
