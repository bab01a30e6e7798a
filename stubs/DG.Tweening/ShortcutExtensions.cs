// Stand-in for DOTween's shortcut extensions: DO... tweens on Transform, SpriteRenderer and UI Text, DOKill and DOComplete.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static Tweener Float(Component c, Func<float> get, Action<float> set, float end, float duration)
		{
			return Tweener.Make(c, get, set, end, duration, Lerp.Float, (a, b) => a + b);
		}

		static Tweener Vector(Component c, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
		{
			return Tweener.Make(c, get, set, end, duration, Lerp.Vector, (a, b) => a + b);
		}

		static Tweener Colour(Component c, Func<Color> get, Action<Color> set, Color end, float duration)
		{
			return Tweener.Make(c, get, set, end, duration, Lerp.Colour, (a, b) => a + b);
		}

		static Vector3 With(Vector3 v, int axis, float value) { v[axis] = value; return v; }

		// Transform: position
		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
			=> Vector(t, () => t.position, v => t.position = v, endValue, duration);
		/// <summary>
		/// This stub ignores snapping, unlike DOTween, where true rounds the tweened values to
		/// whole numbers; the same holds for every shortcut here that takes it.
		/// </summary>
		public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
			=> Float(t, () => t.position.x, x => t.position = With(t.position, 0, x), endValue, duration);
		public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
			=> Float(t, () => t.position.y, y => t.position = With(t.position, 1, y), endValue, duration);
		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
			=> Vector(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
		public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
			=> Float(t, () => t.localPosition.x, x => t.localPosition = With(t.localPosition, 0, x), endValue, duration);
		public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
			=> Float(t, () => t.localPosition.y, y => t.localPosition = With(t.localPosition, 1, y), endValue, duration);

		// Transform: scale
		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
			=> Vector(t, () => t.localScale, v => t.localScale = v, endValue, duration);
		public static Tweener DOScale(this Transform t, float endValue, float duration)
			=> t.DOScale(new Vector3(endValue, endValue, endValue), duration);
		public static Tweener DOScaleX(this Transform t, float endValue, float duration)
			=> Float(t, () => t.localScale.x, x => t.localScale = With(t.localScale, 0, x), endValue, duration);
		public static Tweener DOScaleY(this Transform t, float endValue, float duration)
			=> Float(t, () => t.localScale.y, y => t.localScale = With(t.localScale, 1, y), endValue, duration);

		// Transform: rotation
		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
			=> Rotate(t, false, endValue, duration, mode);
		public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
			=> Rotate(t, true, endValue, duration, mode);

		// Fast takes the short way on each axis, FastBeyond360 the full euler difference, the AxisAdd modes add endValue
		static Tweener Rotate(Transform t, bool local, Vector3 endValue, float duration, RotateMode mode)
		{
			var tw = new Tweener(t, duration);
			Quaternion q0 = Quaternion.identity;
			Vector3 from = Vector3.zero, delta = endValue;
			tw.begin = () =>
			{
				q0 = local ? t.localRotation : t.rotation;
				from = q0.eulerAngles;
				if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd) return;
				Vector3 to = tw.relative ? from + endValue : endValue;
				delta = to - from;
				if (mode == RotateMode.Fast)
					for (int i = 0; i < 3; i++) delta[i] = Mathf.Repeat(delta[i] + 180f, 360f) - 180f;
			};
			tw.apply = p =>
			{
				Quaternion q = mode == RotateMode.WorldAxisAdd ? Quaternion.Euler(delta * p) * q0
					: mode == RotateMode.LocalAxisAdd ? q0 * Quaternion.Euler(delta * p)
					: Quaternion.Euler(from + delta * p);
				if (local) t.localRotation = q;
				else t.rotation = q;
			};
			TweenRunner.Add(tw);
			return tw;
		}

		// shakes localPosition around its start: vibrato shakes a second, turning by 180 +- randomness degrees, fading out
		public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1f, int vibrato = 10,
			float randomness = 90f, bool snapping = false, bool fadeOut = true)
		{
			var tw = new Tweener(t, duration);
			tw.ease = Ease.Linear;
			int n = Math.Max(2, (int)(vibrato * duration));
			var points = new Vector3[n + 1];
			Vector3 from = Vector3.zero;
			tw.begin = () =>
			{
				from = t.localPosition;
				float angle = UnityEngine.Random.Range(0f, 360f);
				for (int i = 1; i < n; i++)
				{
					float size = fadeOut ? strength * (n - i) / (n - 1) : strength;
					points[i] = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad)) * size;
					angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
				}
			};
			tw.apply = p =>
			{
				float s = Mathf.Clamp01(p) * n;
				int i = Math.Min((int)s, n - 1);
				t.localPosition = from + Lerp.Vector(points[i], points[i + 1], s - i);
			};
			TweenRunner.Add(tw);
			return tw;
		}

		// numJumps arcs of jumpPower height while moving to endValue; a sequence with the Transform as target
		public static Sequence DOLocalJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration,
			bool snapping = false)
		{
			var tw = new Tweener(t, duration);
			Vector3 from = Vector3.zero;
			tw.begin = () => from = t.localPosition;
			tw.apply = p =>
			{
				float f = p * numJumps;
				f -= (float)Math.Floor(f);
				t.localPosition = Lerp.Vector(from, endValue, p) + new Vector3(0f, jumpPower * 4f * f * (1f - f));
			};
			TweenRunner.Add(tw);
			Sequence s = DOTween.Sequence().SetTarget(t);
			s.Append(tw);
			return s;
		}

		// SpriteRenderer
		public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration)
			=> Float(r, () => r.color.a, a => { Color c = r.color; c.a = a; r.color = c; }, endValue, duration);
		public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration)
			=> Colour(r, () => r.color, c => r.color = c, endValue, duration);

		// UI Text
		public static Tweener DOFade(this Text r, float endValue, float duration)
			=> Float(r, () => r.color.a, a => { Color c = r.color; c.a = a; r.color = c; }, endValue, duration);
		public static Tweener DOColor(this Text r, Color endValue, float duration)
			=> Colour(r, () => r.color, c => r.color = c, endValue, duration);

		// kills the tweens of this component; complete = finish them first (end values, OnStart, OnComplete)
		public static int DOKill(this Component target, bool complete = false) => TweenRunner.KillTarget(target, complete);

		// finishes the tweens of this component at once
		public static int DOComplete(this Component target, bool withCallbacks = false) => TweenRunner.KillTarget(target, true);
	}
}
