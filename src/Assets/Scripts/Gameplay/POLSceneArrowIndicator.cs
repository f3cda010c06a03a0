/*
 * Keeps an arrow sprite at the left or right edge of the camera view, level with followTransform,
 * and shows it only while that target is outside the view.
 */
using UnityEngine;

public class POLSceneArrowIndicator : MonoBehaviour {

	public SpriteRenderer mBody;
	public Transform followTransform;
	bool isRight = true;
	// Use this for initialization
	void Start () {
		mBody = GetComponent<SpriteRenderer> ();
	}
	
	// Update is called once per frame
	void Update () {
		
		UpdatePosition ();
	}

	void UpdatePosition() {
		Rect camRect = ROHelper.ViewPortInCamWorldRect (POLGameController.Instance.cam, transform.position.z);


		if (camRect.Contains (followTransform.position)) {
			mBody.enabled = false;
		} else {
			mBody.enabled = true;
		}

		// A target within the view's horizontal span keeps the previous side, so isRight changes
		// only once the target passes an edge.
		if (followTransform.position.x < camRect.min.x) {
			isRight = false;
		} else if (followTransform.position.x > camRect.max.x) {
			isRight = true;
		}

		Vector3 targetPosition = new Vector3 (camRect.max.x, followTransform.position.y, transform.position.z);

		if (!isRight) {
			targetPosition.x = camRect.min.x;
			mBody.flipY = true;
		} else {
			mBody.flipY = false;
		}

		transform.position = targetPosition;

	}
}
