using UnityEngine;

public class POLMonsterBullet : MonoBehaviour {
	public bool canHurtEnemy = false;
	public float shockDistance = 3f;
	public int damage = 30;
	private bool shocked = false;

	void Update()
	{
		if (shocked || canHurtEnemy) {
			return;
		}
		if (Vector2.Distance((Vector2)transform.position, (Vector2)POLGameController.Instance.player.transform.position) <= shockDistance) {
			shocked = true;
			POLGameController.Instance.EnterShockModeWithBullet(this);
		}
	}

	public void OnTriggerEnter2D(Collider2D collider)
	{
		if (canHurtEnemy) {
			VTS_BaseEnemy enemy = collider.GetComponentInParent<VTS_BaseEnemy>();
			POLAttackableObject obj = collider.GetComponentInParent<POLAttackableObject>();
			if (enemy != null) {
				enemy.TakeDamage(damage);
			} else if (obj != null) {
				obj.Damage(damage);
			} else {
				return;
			}
			Destroy(gameObject);
		} else if (collider.tag == "Player") {
			POLGameController.Instance.player.Damage(damage, POLPlayer.PlayerDamagedType.MONSTER);
			Destroy(gameObject);
		}
	}
}
