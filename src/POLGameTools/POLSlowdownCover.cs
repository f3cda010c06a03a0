/*
 * Lets the player aim a monster bullet while a black cover is shown. While the mouse button is
 * held, the center transform turns to face the pointer. On release, the bullet is relaunched along
 * that facing with a fixed force and can hurt enemies, and the time scale goes back to 1. Dismiss
 * then destroys the center and the cover and gives input back to the game controller.
 */
using UnityEngine;

public class POLSlowdownCover : MonoBehaviour {

	public SpriteRenderer blackLayer;
	public SpriteRenderer arrow;
	public Transform center;
	public POLMonsterBullet bullet;
	public float arrowDis=0.3f;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (bullet != null) {
			
			if (Input.GetMouseButton (0) || Input.GetMouseButtonUp (0)) {
				Vector3 screenPos = Input.mousePosition;
				// Sets the depth to the camera-to-center distance so ScreenToWorldPoint lands on
				// the center's plane.
				screenPos.z = center.transform.position.z - POLGameController.Instance.cam.transform.position.z;
				Vector3 touchWorldPos = POLGameController.Instance.cam.ScreenToWorldPoint (screenPos);
				center.rotation = ROMathHelper.FaceObject(center.position,touchWorldPos,ROMathHelper.FacingDirection.DOWN);
				Debug.Log("pos is" + touchWorldPos.ToString() +  "center is " + center.position.ToString());
				// Release is also covered by the outer check, so the final aim update runs before
				// the launch.
				if(Input.GetMouseButtonUp(0)) {
					Vector3 dir = Quaternion.AngleAxis(center.rotation.eulerAngles.z, Vector3.forward) * Vector3.up;
					// Velocity is zeroed first so the new force alone decides the bullet's
					// direction.
					bullet.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
					bullet.GetComponent<Rigidbody2D>().AddForce(dir *500);
					bullet.canHurtEnemy = true;
					Time.timeScale =1;
					Dismiss();
				}
			}
		}
	}
	public void Dismiss() {
		if (center != null) {
			DestroyObject(center.gameObject);
		}
		if (gameObject != null) {
			DestroyObject(gameObject);
		}
		// Clears the controller flags that kept normal input off during bullet mode.
		POLGameController.Instance.canProcessingInput = true;
		POLGameController.Instance.isInBulletMode = false;
	}
}
