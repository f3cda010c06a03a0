// Stand-in for DOTween (Demigiant tween engine): the DO* shortcuts the game calls, as tweens on the target's property.
using System;
using Spine;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static Tweener To(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
		{
			return Tweener.Make(target, get, set, end, duration, (a, b, e) => a + (b - a) * e, (a, b) => a + b);
		}

		static Tweener To(object target, Func<Color> get, Action<Color> set, Color end, float duration)
		{
			return Tweener.Make(target, get, set, end, duration,
				(a, b, e) => new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e),
				(a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a));
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return To(target, () => target.position, x => target.position = x, endValue, duration);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration)
		{
			return Tweener.Make(target, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return Tweener.Make(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return To(target, () => target.localScale, x => target.localScale = x, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return Tweener.Make(target, () => target.localScale.x, x => { Vector3 s = target.localScale; s.x = x; target.localScale = s; }, endValue, duration);
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			Vector3 from = Vector3.zero, change = Vector3.zero;
			Tweener t = null;
			t = new Tweener(target, duration, () =>
			{
				from = target.rotation.eulerAngles;
				change = t.relative ? endValue : endValue - from;
				if (!t.relative && mode == RotateMode.Fast) change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
			}, e => target.rotation = Quaternion.Euler(from + change * e));
			return t;
		}

		static float Shortest(float d)
		{
			d %= 360;
			return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
		}

		public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
		{
			if (numJumps < 1) numJumps = 1;
			Vector3 from = Vector3.zero, to = endValue;
			Sequence s = DOTween.Sequence();
			Tweener t = new Tweener(target, duration, () => { from = target.position; to = s.relative ? from + endValue : endValue; }, e =>
			{
				float j = e * numJumps * 2;
				int k = Math.Min((int)j, numJumps * 2 - 1);
				float arc = jumpPower * EaseFunc.Evaluate(Ease.OutQuad, k % 2 == 0 ? j - k : 1 - (j - k), 0);
				float y = from.y + (to.y - from.y) * EaseFunc.Evaluate(Ease.OutQuad, e, 0) + arc;
				target.position = new Vector3(from.x + (to.x - from.x) * e, y, from.z + (to.z - from.z) * e);
			});
			t.ease = Ease.Linear;
			s.Append(t);
			s.target = target;
			s.ease = Ease.OutQuad;
			return s;
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return Tweener.Make(target, () => target.alpha, x => target.alpha = x, endValue, duration);
		}

		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return Tweener.Make(target, () => target.color.a, x => { Color c = target.color; c.a = x; target.color = c; }, endValue, duration);
		}

		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return Tweener.Make(target, () => target.color.a, x => { Color c = target.color; c.a = x; target.color = c; }, endValue, duration);
		}

		public static Tweener DOFade(this Skeleton target, float endValue, float duration)
		{
			return Tweener.Make(target, () => target.a, x => target.a = x, endValue, duration);
		}

		public static Tweener DOColor(this Graphic target, Color endValue, float duration)
		{
			return To(target, () => target.color, x => target.color = x, endValue, duration);
		}

		public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
		{
			return To(target, () => target.color, x => target.color = x, endValue, duration);
		}

		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}
	}
}
