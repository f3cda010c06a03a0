using UnityEngine;

// An open portal: the girl who enters it is taken to its target step.
public class POLTriggerPortal : MonoBehaviour {
	public POLStoneStep targetStep;

	public void OnTriggerEnter2D(Collider2D collider)
	{
		POLGameController gc = POLGameController.Instance;
		if (collider.tag == "Player" && gc.currentStep != targetStep) {
			gc.currentStep = targetStep;
			gc.StartCoroutine(gc.IETeleportPlayerToStep(targetStep));
		}
	}
}
