using UnityEngine;
using UnityEngine.Events;

public class POLStepTrigger : MonoBehaviour {
	public UnityEvent willEnterStepEvent;
	public UnityEvent onEnterStepEvent;
}
