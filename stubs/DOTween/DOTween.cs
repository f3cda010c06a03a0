// Stand-in for DOTween (Demigiant tween engine): tweens kept in a list and advanced by the engine stand-in's frame loop.
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
	public enum Ease { Linear, InSine, InOutSine, OutQuad, InBack, OutBack, InOutBack, InElastic, OutBounce }
	public enum LoopType { Restart, Yoyo }
	public enum RotateMode { Fast, FastBeyond360 }
	public enum UpdateType { Normal }
	public delegate void TweenCallback();

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Tweener.Make(null, () => getter(), x => setter(x), endValue, duration);
		}

		public static Sequence Sequence()
		{
			var s = new Sequence();
			Add(s);
			return s;
		}

		public static int Kill(object targetOrId, bool complete = false)
		{
			int n = 0;
			foreach (Tween t in tweens.ToArray())
				if (t.active && Equals(t.target, targetOrId)) { t.Kill(complete); n++; }
			return n;
		}

		internal static void Add(Tween t) { tweens.Add(t); }
		internal static void Remove(Tween t) { tweens.Remove(t); }

		internal static void HostTick(float scaledDelta, float unscaledDelta)
		{
			foreach (Tween t in tweens.ToArray())
				t.Tick(t.independent ? unscaledDelta : scaledDelta);
			tweens.RemoveAll(t => !t.active);
		}

		internal static void HostReset()
		{
			foreach (Tween t in tweens) t.active = false;
			tweens.Clear();
		}
	}
}

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins { internal static class Namespace { } }
namespace DG.Tweening.Plugins.Core.PathCore { internal static class Namespace { } }
namespace DG.Tweening.Plugins.Options { internal static class Namespace { } }
