// Stand-in for DOTween (Demigiant tween engine): Tween, Tweener and Sequence, advanced by time with eases, delay and loops.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal object target;
		internal float duration, delay, elapsedDelay, elapsed, overshoot = 1.70158f;
		internal int loops = 1, loop;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal bool active = true, playing = true, started, completed, independent, relative, locked, nested;
		internal TweenCallback onComplete;

		public void Kill(bool complete = false)
		{
			if (!active || nested) return;
			if (complete && loops >= 0) Goto(Duration());
			active = false;
		}

		public bool IsPlaying() { return active && playing && !completed; }

		public float Duration(bool includeLoops = true)
		{
			return !includeLoops ? duration : loops < 0 ? float.PositiveInfinity : duration * loops;
		}

		internal void Tick(float dt)
		{
			if (!active || !playing || nested) return;
			if (target is UnityEngine.Object o && o == null) { active = false; return; }
			try
			{
				if (elapsedDelay < delay)
				{
					elapsedDelay += dt;
					if (elapsedDelay < delay) return;
					dt = elapsedDelay - delay;
				}
				Goto(elapsed + dt);
			}
			catch (Exception) { active = false; }
			if (completed) active = false;
		}

		internal void Goto(float to)
		{
			if (!started) { started = locked = true; Startup(); }
			float full = Duration();
			to = Math.Max(0, Math.Min(to, full));
			elapsed = to;
			int l = 0;
			float p = 0;
			if (to >= full) { l = Math.Max(loops - 1, 0); p = duration; }
			else if (duration > 0) { l = (int)(to / duration); p = to - l * duration; }
			if (l != loop)
			{
				if (l > loop) Apply(Eval(duration, loop));
				loop = l;
				NewLoop();
			}
			Apply(Eval(p, l));
			bool done = loops >= 0 && to >= full;
			if (done && !completed) { completed = true; Call(onComplete); }
			else if (!done) completed = false;
		}

		float Eval(float p, int l) { return loopType == LoopType.Yoyo && l % 2 == 1 ? duration - p : p; }
		internal float Eased(float f) { return EaseFunc.Evaluate(ease, f, overshoot); }
		internal abstract void Startup();
		internal abstract void Apply(float position);
		internal virtual void NewLoop() { }

		internal static void Call(TweenCallback callback)
		{
			try { callback?.Invoke(); }
			catch (Exception e) { Console.Error.WriteLine("DOTween: an error inside a tween callback was taken care of > " + e); }
		}
	}

	public class Tweener : Tween
	{
		readonly Action startup;
		readonly Action<float> apply;

		internal Tweener(object target, float duration, Action startup, Action<float> apply)
		{
			this.target = target;
			this.duration = duration;
			this.startup = startup;
			this.apply = apply;
			DOTween.Add(this);
		}

		internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
		{
			T from = default(T), to = end;
			Tweener t = null;
			t = new Tweener(target, duration, () => { from = get(); if (t.relative) to = add(from, end); }, e => set(lerp(from, to, e)));
			return t;
		}

		internal static Tweener Make(object target, Func<float> get, Action<float> set, float end, float duration)
		{
			return Make(target, get, set, end, duration, (a, b, e) => a + (b - a) * e, (a, b) => a + b);
		}

		internal override void Startup() { startup(); }

		internal override void Apply(float position)
		{
			if (target is UnityEngine.Object o && o == null) return;
			apply(Eased(duration > 0 ? position / duration : 1));
		}
	}

	public sealed class Sequence : Tween
	{
		sealed class Item { public float at; public Tween tween; public TweenCallback callback; }
		List<Item> items = new List<Item>();
		float lastInsert, prev = -1;

		internal Sequence() { ease = Ease.Linear; }

		public Sequence Append(Tween t) { return Insert(duration, t); }
		public Sequence Join(Tween t) { return Insert(lastInsert, t); }

		public Sequence Insert(float atPosition, Tween t)
		{
			if (locked || t == null || !t.active || t.nested) return this;
			DOTween.Remove(t);
			atPosition += t.delay;
			lastInsert = atPosition;
			t.nested = t.locked = true;
			if (t.loops == -1) t.loops = 1;
			t.delay = 0;
			items.Add(new Item { at = atPosition, tween = t });
			duration = Math.Max(duration, atPosition + t.Duration());
			return this;
		}

		public Sequence AppendInterval(float interval)
		{
			if (!locked) { lastInsert = duration; duration += interval; }
			return this;
		}

		public Sequence PrependInterval(float interval)
		{
			if (locked) return this;
			lastInsert = 0;
			duration += interval;
			foreach (Item i in items) i.at += interval;
			return this;
		}

		public Sequence AppendCallback(TweenCallback callback)
		{
			if (!locked && callback != null) { lastInsert = duration; items.Add(new Item { at = duration, callback = callback }); }
			return this;
		}

		internal override void Startup()
		{
			items = items.OrderBy(i => i.at).ToList();
			if (relative) foreach (Item i in items) if (i.tween != null) i.tween.relative = true;
		}

		internal override void NewLoop() { prev = -1; }

		internal override void Apply(float position)
		{
			float sp = duration > 0 ? duration * Eased(position / duration) : position;
			foreach (Item i in items)
			{
				if (i.tween == null) { if (prev < i.at && i.at <= sp) Call(i.callback); continue; }
				if (Math.Max(prev, sp) < i.at || (Math.Min(prev, sp) > i.at + i.tween.Duration() && i.tween.completed)) continue;
				i.tween.Goto(sp - i.at);
			}
			prev = sp;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null && t.active) t.ease = ease;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
		{
			if (t != null && t.active) { t.ease = ease; t.overshoot = overshoot; }
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (t != null && t.active && !t.locked) { t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops; t.loopType = loopType; }
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null && t.active && !t.locked) t.delay = delay;
			return t;
		}

		public static T SetRelative<T>(this T t) where T : Tween
		{
			if (t != null && t.active && !t.locked) t.relative = true;
			return t;
		}

		public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween
		{
			if (t != null && t.active) t.independent = isIndependentUpdate;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active) t.onComplete = action;
			return t;
		}
	}

	static class EaseFunc
	{
		const float HalfPi = (float)Math.PI / 2, TwoPi = (float)Math.PI * 2;

		internal static float Evaluate(Ease ease, float t, float s)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1 - (float)Math.Cos(t * HalfPi);
				case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
				case Ease.OutQuad: return -t * (t - 2);
				case Ease.InBack: return t * t * ((s + 1) * t - s);
				case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
				case Ease.InOutBack:
					s *= 1.525f;
					t *= 2;
					if (t < 1) return 0.5f * (t * t * ((s + 1) * t - s));
					t -= 2;
					return 0.5f * (t * t * ((s + 1) * t + s) + 2);
				case Ease.InElastic:
					if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
					float a = Math.Max(s, 1), p = 0.3f, s0 = p / TwoPi * (float)Math.Asin(1 / a);
					t -= 1;
					return -(a * (float)Math.Pow(2, 10 * t) * (float)Math.Sin((t - s0) * TwoPi / p));
				default:
					if (t < 1 / 2.75f) return 7.5625f * t * t;
					if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
					if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
					t -= 2.625f / 2.75f;
					return 7.5625f * t * t + 0.984375f;
			}
		}
	}
}
