using UnityEngine;

public class BulletScript : MonoBehaviour {
	public string state = "out";
	public bool isEnemyBullet = false;
	public int damage = 30;
	public Transform fromMonster;

	public void OnTriggerEnter2D(Collider2D collider)
	{
		if (isEnemyBullet && state != "stop" && collider.tag == "Player") {
			state = "stop";
			POLGameController.Instance.player.Damage(damage, POLPlayer.PlayerDamagedType.MONSTER);
			Destroy(gameObject);
		}
	}
}
