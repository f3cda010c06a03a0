/*
 * When a collider tagged Player enters the trigger, it starts the controller's road-light hit
 * animation, reveals the linked cover zone's objects, and destroys itself so it fires only once.
 */
using UnityEngine;

public class POLShowRoadLight : MonoBehaviour {
	public Transform lightBallEffect;
	public POLCoverZone coverZone;

	public void OnTriggerEnter2D(Collider2D collider) {
		if (collider.tag == "Player") {
			POLGameController.Instance.StartCoroutine(POLGameController.Instance.IEShowRoadLightHitPlayerAnimation());
			coverZone.ShowAllObjectsAnimated();
			Destroy(gameObject);
		}
	}
}
