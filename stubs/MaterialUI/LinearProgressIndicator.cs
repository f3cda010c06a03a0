// Stand-in for MaterialUI (InvexGames UI kit) LinearProgressIndicator: stores the progress it is given; no bar is drawn.
using UnityEngine;

namespace MaterialUI
{
	public class LinearProgressIndicator : MonoBehaviour
	{
		float m_CurrentProgress;
		public float currentProgress { get { return m_CurrentProgress; } }

		public void SetProgress(float progress, bool animate = true) { m_CurrentProgress = Mathf.Clamp01(progress); }
	}
}
