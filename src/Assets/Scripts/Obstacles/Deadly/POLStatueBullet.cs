using UnityEngine;

public class POLStatueBullet : MonoBehaviour {
	public float speedPerSecond = 6f;
	public float damageValue = 30f;
	public SpriteRenderer body;
	private float dir = -1;

	public void SetDirection(bool facingRight)
	{
		dir = facingRight ? 1 : -1;
		if (body != null) {
			body.flipX = facingRight;
		}
	}

	void Update()
	{
		if (POLGameController.Instance.isGamePaused) {
			return;
		}
		Vector3 pos = transform.position;
		pos.x += dir * speedPerSecond * Time.deltaTime;
		transform.position = pos;

		Vector3 viewportPoint = POLGameController.Instance.cam.WorldToViewportPoint(pos);
		if (viewportPoint.x < -0.1f || viewportPoint.x > 1.1f) {
			Destroy(gameObject);
		}
	}

	public void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.tag == "Player") {
			POLGameController.Instance.player.Damage(damageValue, POLPlayer.PlayerDamagedType.TRICK);
			Destroy(gameObject);
		}
	}
}
