/*
 * Moves along a PathMovement path and spawns its show effect on start. While still moving, it
 * deals 30 trick damage to the player on contact. It fades out and destroys itself after hitting
 * the player or reaching the end of its path.
 */
using MoreMountains.CorgiEngine;
using UnityEngine;
using DG.Tweening;
using System;

public class POLGhostFire : MonoBehaviour {
    public PathMovement pathMovement;
    public Transform showEffect;
    SpriteRenderer body;
	// Use this for initialization
	void Start () {
        pathMovement = GetComponent<PathMovement> ();
        if (showEffect) {
            Instantiate (showEffect, this.transform.position, Quaternion.identity);
        }
        body = GetComponentInChildren<SpriteRenderer> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void PathChangedIndex(int index) {
        // Dies once the index reaches the last point. With 4 points, index 3 gives 4 <= 4, so it
        // dies; index 2 does not.
        if (pathMovement.Path.Count <= index + 1) {
            Die ();
        }
    }

    public void OnTriggerEnter2D(Collider2D collider) {
        // Die disables pathMovement, so a fading ghost cannot hit the player a second time.
        if (collider.tag == "Player" && pathMovement.enabled) {
            POLGameController.Instance.player.Damage (30f, POLPlayer.PlayerDamagedType.TRICK);
            Die ();
        }
    }

    public void Die() {
        body.DOFade (0, 0.4f);
        pathMovement.enabled = false;
        // The 1.5 s delay leaves time for the 0.4 s fade to finish before the object is removed.
        DestroyObject (this.gameObject, 1.5f);
    }


}
