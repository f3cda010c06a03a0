/*
 * Damages the player by 30 on any trigger contact with a Player-tagged collider; FallToStoneStep
 * only moves it five units above a step and hides it with zero alpha.
 */
using UnityEngine;
using Spine.Unity;

public class POLFallSpearMonster : MonoBehaviour
{
	public SkeletonAnimation skeleton;

	public void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.tag == "Player")
		{
			POLGameController.Instance.player.Damage(30, POLPlayer.PlayerDamagedType.MONSTER);
		}
	}

	public void FallToStoneStep(POLStoneStep step)
	{
		Vector3 toPos = step.transform.position;

		Vector3 fromPos = toPos;
		fromPos.y += 5;

		transform.position = fromPos;
		skeleton.skeleton.a = 0;
	}
}
