/*
 * A statue that, once a collider tagged Player enters its trigger, flashes red and then fires a
 * bullet toward its facing side every shootInterval seconds, and keeps firing from then on.
 */
using UnityEngine;
using DG.Tweening;

public class POLShootingStatue : MonoBehaviour {

    bool isShooting = false;
    public float timer = 0;
    public float shootInterval = 3;
    public Transform bulletPrefab;
    public Transform shootingPosTransform;
    public SpriteRenderer body;
    public bool isFacingRight = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (isShooting) {
            timer += Time.deltaTime;
            if (timer >= shootInterval) {
                timer = 0;
                Shoot();
            }
        }
	}

    public void Shoot() {
        Transform tempBullet = Instantiate(bulletPrefab, shootingPosTransform.position, Quaternion.identity);
        tempBullet.GetComponent<POLStatueBullet>().SetDirection(isFacingRight);
    }

    public void OnTriggerEnter2D(Collider2D coll) {
        // The isShooting check keeps later entries from restarting the alert and the timer.
        if (coll.tag == "Player" && !isShooting) {
            ActiveShooting();
        }
    }

	public void ActiveShooting() {
		Alert();
		// Setting timer to the full interval makes the first shot fire on the next Update instead
		// of after a full wait.
		timer = shootInterval;
        isShooting = true;
    }

	public void Alert() {
		body.DOColor (new Color (1, 0, 0), 0.1f).OnComplete (delegate {
			body.DOColor(new Color(1, 1, 1), 0.6f);
		});
	}
}
