using UnityEngine;

public class POLPopoutStore : MonoBehaviour {

	public static void CreatePopoutStore() {
		GameObject go = Instantiate(Resources.Load<GameObject>("GUI/PopoutStore"));
		Canvas canvas = FindObjectOfType<Canvas>();
		if (canvas != null) {
			go.transform.SetParent(canvas.transform, false);
		}
		POLPopoutController.isShowingPopout = true;
	}

	public void CloseTapped() {
		POLPopoutController.isShowingPopout = false;
		Destroy(gameObject);
	}
}
