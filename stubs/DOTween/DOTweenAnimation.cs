// Stand-in for DOTween Pro's DOTweenAnimation: a component that builds one tween of its object (as set in the scene) and plays or pauses it.
using UnityEngine;

namespace DG.Tweening
{
	public enum DOTweenAnimationType { None, Scale }

	public class DOTweenAnimation : MonoBehaviour
	{
		public DOTweenAnimationType animationType;
		public float duration = 1;
		public Ease easeType = Ease.OutQuad;
		public int loops = 1;
		public LoopType loopType;
		public Vector3 endValueV3;
		public bool autoPlay = true;
		Tween tween;

		void Awake()
		{
			if (animationType != DOTweenAnimationType.Scale) return;
			tween = transform.DOScale(endValueV3, duration).SetEase(easeType).SetLoops(loops, loopType);
			tween.target = gameObject;
			tween.playing = autoPlay;
		}

		public void DOPlay() { if (tween != null) tween.playing = true; }
		public void DOPause() { if (tween != null) tween.playing = false; }
	}
}
