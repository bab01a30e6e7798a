// Stand-in for DOTween's Tween, Tweener and Sequence: timed animations with delay, ease, loops and callbacks.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal object target;
		internal float delay;
		internal float duration;
		internal Ease ease;
		internal int loops = 1;          // -1 = forever
		internal LoopType loopType;
		internal bool relative;
		internal bool started;           // delay over, start values read, OnStart fired
		internal bool alive = true;
		internal float position;         // time since it began playing, delay included
		internal float at;               // start time inside its sequence
		internal TweenCallback onStart;
		internal TweenCallback onComplete;

		internal bool TargetGone => target is UnityEngine.Object o && o == null;
		internal float Length => delay + duration * loops;
		internal bool Finished => loops >= 0 && position >= Length;

		public float Duration(bool includeLoops = true)
		{
			if (!includeLoops || loops == 1) return duration;
			return loops < 0 ? float.PositiveInfinity : duration * loops;
		}

		public void Kill(bool complete = false)
		{
			if (!alive) return;
			if (complete) Complete();
			else alive = false;
		}

		// jumps to the end (of the current loop when looping forever), firing OnStart if due and OnComplete
		public void Complete()
		{
			if (!alive) return;
			if (loops < 0)
				loops = duration > 0f && started ? (int)(Math.Max(0f, position - delay) / duration) + 1 : 1;
			Goto(Length);
			if (alive) Finish();
		}

		internal void Finish()
		{
			alive = false;
			onComplete?.Invoke();
		}

		// moves to a time (delay included); start values are read when the delay ends
		internal void Goto(float pos)
		{
			position = pos;
			if (!started)
			{
				if (pos < delay) return;
				started = true;
				Begin();
				onStart?.Invoke();
				if (!alive) return;
			}
			float body = Math.Max(0f, pos - delay);
			int loop = 0;
			float frac = 1f;
			if (duration > 0f)
			{
				loop = (int)(body / duration);
				frac = body / duration - loop;
				if (loops >= 0 && loop >= loops) { loop = loops - 1; frac = 1f; }
			}
			else if (loops > 1) loop = loops - 1;
			if (loopType == LoopType.Yoyo && loop % 2 == 1) frac = 1f - frac;
			Render(loop, EaseMath.Evaluate(ease, frac));
		}

		internal abstract void Begin();
		internal abstract void Render(int loop, float eased);
	}

	public class Tweener : Tween
	{
		internal Action begin;
		internal Action<float> apply;

		internal Tweener(object target, float duration)
		{
			this.target = target;
			this.duration = duration;
			ease = Ease.OutQuad;
		}

		internal override void Begin() { begin?.Invoke(); }
		internal override void Render(int loop, float eased) { apply(eased); }

		// a playing tween of a value read by get and written by set; relative adds end to the start value
		internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, T end, float duration,
			Func<T, T, float, T> lerp, Func<T, T, T> add)
		{
			var tw = new Tweener(target, duration);
			T from = default(T), to = end;
			tw.begin = () => { from = get(); to = tw.relative ? add(from, end) : end; };
			tw.apply = p => set(lerp(from, to, p));
			TweenRunner.Add(tw);
			return tw;
		}
	}

	public sealed class Sequence : Tween
	{
		readonly List<Tween> children = new List<Tween>();
		float lastInsert;
		float lastTime;
		int lastLoop;

		internal Sequence()
		{
			ease = Ease.Linear;
		}

		public Sequence Append(Tween t) { return Insert(duration, t); }
		public Sequence Join(Tween t) { return Insert(lastInsert, t); }

		public Sequence Insert(float atPosition, Tween t)
		{
			TweenRunner.Remove(t);
			if (t.loops < 0) t.loops = 1;
			t.at = atPosition;
			lastInsert = atPosition;
			children.Add(t);
			duration = Math.Max(duration, atPosition + t.Length);
			return this;
		}

		internal override void Begin() { }

		// loops play the whole timeline again (Restart rewinds it, Yoyo plays it back)
		internal override void Render(int loop, float eased)
		{
			float time = eased * duration;
			while (lastLoop < loop)
			{
				float end = loopType == LoopType.Yoyo && lastLoop % 2 == 1 ? 0f : duration;
				Move(lastTime, end);
				lastTime = end;
				if (loopType == LoopType.Restart) { Move(duration, 0f); lastTime = 0f; }
				lastLoop++;
			}
			Move(lastTime, time);
			lastTime = time;
		}

		// sets every child whose span was crossed going from prev to time; later ones win going forward, earlier ones going back
		void Move(float prev, float time)
		{
			bool forward = time >= prev;
			var order = new List<Tween>(children);
			if (forward) order.Sort((a, b) => a.at.CompareTo(b.at));
			else order.Sort((a, b) => (b.at + b.Length).CompareTo(a.at + a.Length));
			foreach (Tween c in order)
			{
				float start = c.at, end = c.at + c.Length;
				if (forward ? (time < start || prev > end) : (time > end || prev < start)) continue;
				if (!c.alive || c.TargetGone) continue;
				float before = c.position;
				float local = Math.Clamp(time - start, 0f, c.Length);
				c.Goto(local);
				if (forward && before < c.Length && local >= c.Length) c.onComplete?.Invoke();
			}
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.relative = isRelative; return t; }
		public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			t.loops = loops < 0 ? -1 : Math.Max(1, loops);
			t.loopType = loopType;
			return t;
		}
	}
}
