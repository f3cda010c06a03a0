using UnityEngine;

public class POLTriggerChangeDirection : MonoBehaviour {
	public bool forceDirection;
	public POLRoad.POLRoadForwardDirection forwardDirection;
}
