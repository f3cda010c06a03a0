// Stand-in for ProCamera2D (Luis Pedro Fonseca camera plug-in): the components hold the offset, follow flags, top boundary and last shake preset the game sets; the camera is not moved.
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public class ProCamera2D : MonoBehaviour
	{
		public Vector2 OverallOffset;
		public bool FollowHorizontal = true, FollowVertical = true;
	}

	public class ProCamera2DNumericBoundaries : MonoBehaviour
	{
		public float TopBoundary = 10;
	}

	public class ProCamera2DShake : MonoBehaviour
	{
		public string LastPresetName { get; private set; }

		public void ShakeUsingPreset(string presetName) { LastPresetName = presetName; }
	}
}
