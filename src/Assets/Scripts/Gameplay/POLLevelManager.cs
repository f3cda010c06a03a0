using UnityEngine;

public class POLLevelManager : MonoBehaviour {
	public POLRoad road;
	public Transform gameObjectTransform;
	public Transform overrideArrow;
	public Transform overrideFallstone;

	public void Glitch()
	{
		POLGameCameraController camController = POLGameController.Instance.cam.GetComponent<POLGameCameraController>();
		if (camController != null) {
			camController.Glitch();
		}
	}
}
