/*
 * Spawns an arrow through the game controller at this object's position, or at the repositioning
 * transform, with the configured delay.
 */
using UnityEngine;

public class POLArrowTrigger : POLObjectTrigger {


	public override void StartTrigger()
	{
		var pos = transform.position;
		if (repositioningTransform != null)
			pos = repositioningTransform.position;
		POLGameController.Instance.CreateArrow (pos, delay);
	}
}
