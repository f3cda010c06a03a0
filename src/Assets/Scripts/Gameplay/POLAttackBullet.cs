/*
 * Throws a bullet at an attackable object from a random point on a circle around its hit center.
 * It deals damage once, either on trigger contact or when the half-second flight ends.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class POLAttackBullet : MonoBehaviour {
	public float bulletSpeed = 5f;
	public float bulletDamage = 10f;
	public Transform blastEffectPrefab;
	public POLAttackableObject target;
	public bool hitted = false;
	// Use this for initialization
	void Start () {
	
	}

	public void ShootBulletToObject(POLAttackableObject obj,float radius)
	{
		StartCoroutine (IEShootBulletToObject(obj,radius));
	}

	public IEnumerator IEShootBulletToObject(POLAttackableObject obj,float radius)
	{
		var pos = obj.hittingCenterTransform.transform.position;
		var startPos = pos;
		startPos.x += radius;
		transform.position = startPos;

		// Starting radius units to the right and rotating about the center by a random angle
		// places the bullet at a random point on that circle.
		transform.RotateAround (pos, Vector3.forward, Random.Range (0, 360));

		transform.DOMove (pos, 0.5f).SetEase(Ease.OutBack);

		yield return new WaitForSeconds (0.5f);
		hitted = true;
		// Damage goes to the target field, not obj, so the caller must set target before shooting.
		target.Damage (bulletDamage);
		Dismiss ();
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void OnTriggerEnter2D(Collider2D coll)
	{

		// hitted ensures damage lands once, and Dismiss destroys the bullet, which also stops the
		// coroutine.
		if (coll.GetComponent<POLAttackableObject>() == target && !hitted) {
			hitted = true;
			target.Damage (bulletDamage);
			Dismiss ();
		}
	}

	public void Dismiss()
	{
		hitted = true;
		if (blastEffectPrefab != null) {
			var effect = Instantiate (blastEffectPrefab,transform.position, Quaternion.identity);
			Destroy (effect.gameObject, 0.6f);
		}
		Destroy (gameObject);
	}
}
