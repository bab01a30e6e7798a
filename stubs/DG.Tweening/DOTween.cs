// Stand-in for DOTween's static entry point: Init, To, Sequence, Kill.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		// settings are not used here: tweens are always safe and never recycled
		public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) { }

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Tweener.Make<float>(null, () => getter(), x => setter(x), endValue, duration, Lerp.Float, (a, b) => a + b);
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return Tweener.Make<Vector3>(null, () => getter(), x => setter(x), endValue, duration, Lerp.Vector, (a, b) => a + b);
		}

		public static Sequence Sequence()
		{
			var s = new Sequence();
			TweenRunner.Add(s);
			return s;
		}

		// kills the tweens whose target is targetOrId; complete = finish them first
		public static int Kill(object targetOrId, bool complete = false)
		{
			return TweenRunner.KillTarget(targetOrId, complete);
		}
	}

	internal static class Lerp
	{
		internal static float Float(float a, float b, float p) => a + (b - a) * p;
		internal static Vector3 Vector(Vector3 a, Vector3 b, float p) => a + (b - a) * p;
		internal static Color Colour(Color a, Color b, float p) => a + (b - a) * p;
	}
}
