using UnityEngine;

public class POLCrashingStone : MonoBehaviour {

	public void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.tag == "Player") {
			POLGameController.Instance.player.Damage(30, POLPlayer.PlayerDamagedType.TRICK);
		}
	}
}
