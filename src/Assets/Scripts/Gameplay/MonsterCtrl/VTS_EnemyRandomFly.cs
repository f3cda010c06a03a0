/*
 * Runs a flying enemy as a per-frame state machine on top of the base enemy. It picks a
 * destination, tweens there, watches briefly for players in sight, and while one is in sight
 * attacks on a timer through a Spine animation. The flyingType string chooses how destinations are
 * picked, and pausing the game sends the machine back to "start". Move tweens report arrival by
 * setting the state in their completion callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;


public class VTS_EnemyRandomFly : VTS_BaseEnemy
{ 

	public float flySpeedPerSecond = 6f;
	public Vector2 flyRangeX = new Vector2(7, 21.2f);
	public Vector2 flyRangeY = new Vector2(5f, 5.2f);

	public string flyingType = "aroundPlayer";
	public float flyingRadius = 10;

	public Transform target;
	public SkeletonAnimation skeleton;

	public Transform flyingCenter;

	private float detectCountDown;


	private Vector2 targetPos;
	private CircleCollider2D attackCollider;

	Tweener moveTween;

	// Use this for initialization
	void Start () {
		attackCollider = GetComponent<CircleCollider2D> ();
		target = POLGameController.Instance.player.transform;
		// Switches the background music as soon as this enemy starts.
		POLGameManager.Instance.audioManager.ChangeMusicTo("BOSS");

	}

    // Update is called once per frame
    void Update () {
		// The base update keeps the hp bar in sync even while dead.
		base.Update ();

		if (isDead)
			return;

		// Called every frame so the sight list is pruned of null or dead players before any state
		// reads it.
		List<POLPlayer> targetsInSight = getHeroesInsight ();

		if (POLGameController.Instance.isGamePaused) {
			state = "start";
		}

		switch (state) {

		case "start":
			state = "find";
			break;
		case "find":

			if (flyingType == "aroundPlayer") {
				var pos = target.position;
				var relativePos = new Vector2 (UnityEngine.Random.Range (flyRangeX.x, flyRangeX.y), UnityEngine.Random.Range (flyRangeY.x, flyRangeY.y));
				targetPos = new Vector2 (pos.x + relativePos.x, pos.y + relativePos.y);
			} else if (flyingType == "dontmove") {
				targetPos = (Vector2)this.transform.position;
			} else if (flyingType == "flyingAround") {
				targetPos = (Vector2) flyingCenter.position;
			}

			if (flyingType != "flyingAround") {
				state = "move";
				detectCountDown = 0.4f;
				// Duration is distance over speed, so 12 units at 6 per second takes 2 seconds.
				var time = Vector2.Distance ((Vector2)transform.position, targetPos) / flySpeedPerSecond;
				moveTween = transform.DOMove (new Vector3 (targetPos.x, targetPos.y, transform.position.z), time)
					.SetEase (Ease.InOutBack)
					.OnComplete (() => {
						state = "detect";
					});
			} else {
				// flyingAround skips the travel step and wanders later from the lockedOn state
				// instead.
				state = "detect";
			}

			break;
		case "move":
			// moving
			break;
		case "detect":
			detectCountDown -= Time.deltaTime;
			if (detectCountDown <= 0) {
				state = "find";
			}
			// Checked after the countdown, so a visible player wins over returning to find in the
			// same frame.
			if (targetsInSight.Count > 0) {
				state = "lockedOn";
			}
			break;
		case "lockedOn":

			if (targetsInSight.Count > 0) {
				attackTimer += Time.deltaTime;
				if (attackTimer >= attackTimeInterval) {
					attackTimer = 0;
					// Only the first player in sight is attacked.
					StartCoroutine (IEAttack (targetsInSight [0]));
				}
			} else
				state = "find";
			
				




			// A new wander point within flyingRadius of the center is chosen only when no move
			// tween is playing.
			if ( moveTween == null || !moveTween.IsPlaying () ) {
				if (flyingType == "flyingAround") {
					
					var center = (Vector2) flyingCenter.position;
					var relativePos = UnityEngine.Random.insideUnitCircle;
					center += relativePos * flyingRadius;
					targetPos = center;
				 
					print( "flying to " + center );

					var time = Vector2.Distance ((Vector2)transform.position, targetPos) / flySpeedPerSecond;
					moveTween = transform.DOMove (new Vector3 (targetPos.x, targetPos.y, transform.position.z), time)
						.SetEase (Ease.InOutBack)
						.OnComplete (() => {
						});
				}
			}

			break;
		case "shocked":
			shockedCountdownTimer -= Time.deltaTime;
			if (shockedCountdownTimer <= 0)
				state = "find";
			break;
		}

	}

	public IEnumerator IEAttack(POLPlayer player)
	{
		// The timer is cleared here and again after the 0.7 second windup, so the next interval is
		// measured from the hit.
		attackTimer = 0;
		skeleton.state.SetAnimation (0, "hit_01", false);
		skeleton.skeleton.SetToSetupPose ();

		yield return new WaitForSeconds (0.7f);
		attackTimer = 0;

		AttackObject (player.gameObject);

		skeleton.state.ClearTrack (0);

		POLGameController.Instance.currentLevel.Glitch ();
		yield return new WaitForSeconds (0.2f);
		skeleton.state.ClearTrack (0);
		skeleton.skeleton.SetToSetupPose ();
		skeleton.state.SetAnimation (0, "normal", true);


	}


	public void FlyAway()
	{
		var pos = transform.position;
		pos.x += 25;
		pos.y += 20;
		moveTween = transform.DOMove (pos, 3f)
			.SetEase (Ease.InOutBack)
			.OnComplete (() => {
			});
	}


	public void FadeIn()
	{
		skeleton.skeleton.a = 0;
		DOFade (1f, 1f);
	}

	/// <summary>
	/// Tweens the skeleton's alpha by reading and writing it through getter and setter delegates.
	/// </summary>
	public Tweener DOFade(float tarValue, float time){
		return DOTween.To(() => {
			return skeleton.skeleton.a;
		}, x => {
			skeleton.skeleton.a = x;
		}, tarValue, time);
	}


}
