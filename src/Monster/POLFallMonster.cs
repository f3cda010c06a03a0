/*
 * Drops a monster from five units above a stone step onto the step while fading it in, then plays
 * its spear animation and damages the player on contact only during a short attack window. The
 * collider stays off during the fall. When the Spine animation ends, the monster fades out and
 * destroys itself. FallMonsterToStep is the entry point and is called right after instantiation by
 * the trigger.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Spine.Unity;

public class POLFallMonster : MonoBehaviour
{
	public SkeletonAnimation skeleton;
	public Transform appearEffectPrefab;
	public BoxCollider2D colliderBox;
	public bool isAttacking;

	public void FallMonsterToStep(POLStoneStep step, bool isFacingRight)
	{
		if (!isFacingRight)
		{
			// Flips the monster horizontally; when isFacingRight is true the scale is left
			// unchanged.
			transform.localScale = new Vector3(-1, 1, 1);
		}

		StartCoroutine(IEFallMonsterToStep(step));
	}

	public IEnumerator IEFallMonsterToStep(POLStoneStep step)
	{
		if (skeleton)
		{
			skeleton.state.End += AnimationEnd;
		}

		colliderBox.enabled = false;

		Vector3 toPos = step.transform.position;

		Vector3 fromPos = toPos;
		fromPos.y += 5;

		Instantiate(appearEffectPrefab, fromPos, Quaternion.identity);
		skeleton.skeleton.a = 0;

		transform.position = fromPos;

		skeleton.skeleton.DOFade(1, 0.3f);
		transform.DOMove(toPos, 0.3f);

		yield return new WaitForSeconds(0.3f);
		skeleton.AnimationName = "spear";

		yield return new WaitForSeconds(0.2f);
		colliderBox.enabled = true;
		isAttacking = true;

		// Timeline: a 0.3 s fall, 0.2 s before the hit window opens, then a 0.27 s attack window,
		// about 0.77 s in total.
		yield return new WaitForSeconds(0.27f);
		isAttacking = false;
	}

	public void OnTriggerEnter2D(Collider2D collider)
	{
		Debug.Log("OnTriggerEnter2D fall monster");
		if (isAttacking)
		{
			if (collider.tag == "Player")
			{
				POLGameController.Instance.player.Damage(30, POLPlayer.PlayerDamagedType.MONSTER);
				Instantiate(appearEffectPrefab, colliderBox.transform.position, Quaternion.identity);
			}
		}
	}


	public void AnimationEnd(Spine.AnimationState state, int trackIndex)
	{
		isAttacking = false;
		skeleton.skeleton.DOFade(0, 0.5f);
		Destroy(gameObject, 0.6f);
	}
}
