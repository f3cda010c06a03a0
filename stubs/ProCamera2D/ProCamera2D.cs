// Stand-in for ProCamera2D (Luis Pedro Fonseca camera plug-in): the camera follows its targets (set by the scene) with the offset and follow flags the game sets, kept under the top boundary; a shake does nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public class ProCamera2D : MonoBehaviour
	{
		public Vector2 OverallOffset;
		public bool FollowHorizontal = true, FollowVertical = true;
		public List<Transform> CameraTargets = new List<Transform>();
		void LateUpdate()
		{
			if (CameraTargets.Count == 0 || CameraTargets[0] == null) return;
			Vector3 p = transform.position, t = CameraTargets[0].position;
			if (FollowHorizontal) p.x = t.x + OverallOffset.x;
			if (FollowVertical) p.y = t.y + OverallOffset.y;
			ProCamera2DNumericBoundaries b = GetComponent<ProCamera2DNumericBoundaries>();
			if (b != null) p.y = Mathf.Min(p.y, b.TopBoundary);
			transform.position = p;
		}
	}

	public class ProCamera2DNumericBoundaries : MonoBehaviour
	{
		public float TopBoundary = 10;
	}

	public class ProCamera2DShake : MonoBehaviour
	{
		public void ShakeUsingPreset(string presetName) { }
	}
}
