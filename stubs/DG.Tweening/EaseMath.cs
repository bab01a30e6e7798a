// Stand-in for DOTween's ease equations: maps a 0..1 time to an eased 0..1 (or overshooting) position.
using System;

namespace DG.Tweening
{
	internal static class EaseMath
	{
		const float BackS = 1.70158f;

		internal static float Evaluate(Ease ease, float t)
		{
			if (ease == Ease.Unset) ease = Ease.OutQuad;
			if (ease == Ease.Linear) return t;
			int i = ease - Ease.InSine;
			int family = i / 3;
			switch (i % 3)
			{
				case 0: return In(family, t, false);
				case 1: return 1f - In(family, 1f - t, false);
				default: return t < 0.5f ? In(family, t * 2f, true) * 0.5f : 1f - In(family, 2f - t * 2f, true) * 0.5f;
			}
		}

		// the "In" curve of each family; Out and InOut are mirrored from it
		static float In(int family, float t, bool inOut)
		{
			switch (family)
			{
				case 0: return 1f - (float)Math.Cos(t * Math.PI / 2);
				case 1: case 2: case 3: case 4: return (float)Math.Pow(t, family + 1);
				case 5: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
				case 6: return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
				case 7:
					if (t <= 0f || t >= 1f) return t;
					float p = inOut ? 0.45f : 0.3f;
					return -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1 - p / 4) * 2 * Math.PI / p));
				case 8:
					float s = inOut ? BackS * 1.525f : BackS;
					return t * t * ((s + 1) * t - s);
				default: return 1f - OutBounce(1f - t);
			}
		}

		static float OutBounce(float t)
		{
			const float k = 7.5625f, d = 2.75f;
			if (t < 1f / d) return k * t * t;
			if (t < 2f / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
			if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
			t -= 2.625f / d;
			return k * t * t + 0.984375f;
		}
	}
}
