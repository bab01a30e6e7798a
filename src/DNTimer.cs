using System;

/// <summary>
/// Calls back after tickTime, then again every tickTime until count calls were made; then it is
/// dead.
/// </summary>
public class DNTimer : EmptyUpdatable
{
	private Action callback;
	private float tickTime;
	private float elapsed = 0f;
	private int count;

	public DNTimer(Action callback, float time, int count = 1) : base()
	{
		this.callback = callback;
		this.tickTime = time;
		this.count = count;
	}

	public void SetTickTime(float time)
	{
		tickTime = time;
	}

	public override void UpdateLogic(float dt)
	{
		base.UpdateLogic(dt);
		if (IsDead())
			return;

		elapsed += dt;
		// At most one call a frame; a remainder carries to the next frames.
		if (elapsed >= tickTime)
		{
			elapsed = tickTime > 0f ? elapsed - tickTime : 0f;
			--count;
			if (count <= 0)
				KillObject();
			if (callback != null)
				callback();
		}
	}
}
