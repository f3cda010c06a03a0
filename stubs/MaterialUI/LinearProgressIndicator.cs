// Stand-in for MaterialUI (InvexGames UI kit) LinearProgressIndicator: takes the progress it is given; no bar is drawn.
using UnityEngine;

namespace MaterialUI
{
	public class LinearProgressIndicator : MonoBehaviour
	{
		public void SetProgress(float progress, bool animate = true) { }
	}
}
