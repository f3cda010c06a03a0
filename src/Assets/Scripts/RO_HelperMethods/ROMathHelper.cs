using UnityEngine;

public static class ROMathHelper {

	// the named side of the object is turned away from the target (DOWN: its up side points at the target)
	public enum FacingDirection {
		UP = 270,
		DOWN = 90
	}

	public static Quaternion FaceObject(Vector2 from, Vector2 to, FacingDirection facing) {
		Vector2 direction = to - from;
		float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
		return Quaternion.AngleAxis(angle - (float)facing, Vector3.forward);
	}
}
