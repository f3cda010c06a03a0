using UnityEngine;

public class POLObjectTrigger : MonoBehaviour {
	public Transform repositioningTransform;
	public float delay;

	public void ExcuteOnEnterStepTrigger()
	{
		StartTrigger();
	}

	public virtual void StartTrigger()
	{
	}
}
