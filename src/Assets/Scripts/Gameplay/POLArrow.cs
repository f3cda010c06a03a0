/*
 * Controls an arrow trap that, once triggered, slides horizontally across the screen, hurts the
 * player on contact and removes itself after leaving the view. It is triggered by code through
 * Triger or, when triggerByCode is false, by the player touching it.
 */
using UnityEngine;
using DG.Tweening;

public class POLArrow : MonoBehaviour {
	public float startPosXExtend = 8f;
	public float crashingCollisionDis = 1f;
	public float speedPerSecond = 15f;
	public float damageValue = 10f;
	public Vector3 startPos;
	public bool triggerByCode = true;
	public Transform startPosTransform;
	public float delay;
	public bool triggered = false;
	public SpriteRenderer body;
	public bool fromRight = false;
	public Transform smokeEffectPrefab;
	BoxCollider2D mBoxCollider2D;
	// Use this for initialization
	void Start () {
		
		mBoxCollider2D = GetComponent<BoxCollider2D> ();

		if (startPosTransform != null) {
			startPos = startPosTransform.position;
		} else {
			startPos = transform.position;
		}
		Init ();
	}


	public void Init(){
		// The start position is pushed startPosXExtend units back, opposite the direction of
		// flight. Arrows flying right also flip the sprite, and every arrow is made transparent
		// until it fires.
		if (fromRight == true) {
			//right attack the left
			startPos = new Vector3(startPos.x + startPosXExtend, startPos.y, startPos.z);
		} else {
			//left attack the right
			startPos = new Vector3(startPos.x - startPosXExtend, startPos.y, startPos.z);
			//update the orientation
			body.flipX = true;
		}

		body.color = new Color (1f, 1f, 1f, 0f);
		body.sortingOrder = 3;
	}



	public void Triger()
	{ 
		POLAudioManager.PlayInGameEffect (POLAudioManager.Instance.effect_arrow);
		// Jumps to the offset start position computed in Init.
		transform.position = startPos;
		triggered = true;
	}
	

	// Update is called once per frame
	void Update () {

		if (mBoxCollider2D.IsTouching (POLGameController.Instance.player.bodyCollide)) {
			if (!triggered && !triggerByCode) {
				Triger();
			} else if (POLGameController.Instance.player.canBeHurt && triggered) {
				POLGameController.Instance.player.Damage (30, POLPlayer.PlayerDamagedType.TRICK);
				DestroyObject (this.gameObject);
			}
		}
		
		if (triggered && !POLGameController.Instance.isGamePaused) {
			var pos = transform.position;
			if (fromRight) {
				// Movement scales with frame time, so at 15 units per second a 0.02 s frame moves
				// 0.3 units.
				pos.x -= speedPerSecond * Time.deltaTime;
			} else {
				pos.x += speedPerSecond * Time.deltaTime;
			}
			body.DOFade(1f, 0.3f);
			transform.position = pos;

			var viewportPos = POLGameController.Instance.cam.WorldToViewportPoint (transform.position);
			// The 0.1 margin lets the arrow travel a tenth of the screen width past the edge
			// before it is destroyed.
			if (fromRight == true && viewportPos.x < -0.1f) {
				DestroyObject (this.gameObject);
			} else if (fromRight == false && viewportPos.x > 1.1f) {
				DestroyObject (this.gameObject);
			}
		}

	}
}
