/*
 * Creates a falling stone through the game controller at this trigger's position, or at
 * repositioningTransform if set, passing the trigger's delay.
 */
using UnityEngine;

public class POLFallstoneTrigger : POLObjectTrigger
{
	public override void StartTrigger()
	{
		Vector3 createdPos = transform.position;

		if (repositioningTransform != null)
		{
			createdPos = repositioningTransform.position;
		}

		POLGameController.Instance.CreateFallStone(createdPos, delay);
	}
}
