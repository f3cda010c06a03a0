using UnityEngine;

public class POLStab : MonoBehaviour {

	public void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.tag == "Player") {
			POLGameController.Instance.player.Damage(30, POLPlayer.PlayerDamagedType.TRICK);
		}
	}
}
