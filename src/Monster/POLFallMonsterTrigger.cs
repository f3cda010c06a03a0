/*
 * When triggered, looks for a stone step within 2 units of this object, or of
 * repositioningTransform if set. After the trigger's delay it spawns a fall monster under the same
 * parent and sends it onto that step; if no step is found, nothing spawns.
 */
using UnityEngine;
using System.Collections;

public class POLFallMonsterTrigger : POLObjectTrigger
{
	public Transform fallMonsterPrefab;
	public bool isFacingRight = true;

	public override void StartTrigger()
	{
		Vector3 testPos = transform.position;

		if (repositioningTransform != null)
		{
			testPos = repositioningTransform.position;
		}

		var step = POLGameController.Instance.road.FindStepAt(testPos, 2f);
		if (step != null)
		{
			StartCoroutine(IECreateMonsterAt(step, delay));
		}
	}

	public IEnumerator IECreateMonsterAt(POLStoneStep step, float d)
	{
		yield return new WaitForSeconds(d);

		var monster = Instantiate(fallMonsterPrefab);
		monster.parent = transform.parent;
		monster.GetComponent<POLFallMonster>().FallMonsterToStep(step, isFacingRight);
	}
}
