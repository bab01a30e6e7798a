// Stand-in for DOTween's tween manager: plays every live tween once a frame (called by the engine stand-in's Player).
using System.Collections.Generic;

namespace DG.Tweening
{
	internal static class TweenRunner
	{
		static readonly List<Tween> active = new List<Tween>();

		internal static void Add(Tween t) { active.Add(t); }
		internal static void Remove(Tween t) { active.Remove(t); }

		internal static void Update(float dt)
		{
			// callbacks may start or kill tweens: work on a snapshot
			foreach (Tween t in active.ToArray())
			{
				if (!t.alive) continue;
				if (t.TargetGone) { t.alive = false; continue; }
				t.Goto(t.position + dt);
				if (t.alive && t.Finished) t.Finish();
			}
			active.RemoveAll(t => !t.alive);
		}

		internal static void Reset() { active.Clear(); }

		// kills (or completes) the playing tweens of a target; returns how many
		internal static int KillTarget(object target, bool complete)
		{
			int count = 0;
			foreach (Tween t in active.ToArray())
			{
				if (!t.alive || !ReferenceEquals(t.target, target)) continue;
				count++;
				t.Kill(complete);
			}
			return count;
		}
	}
}
