using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A state that remembers the recent pointer positions of a drag, so a release can be turned
/// into a swipe speed.
/// </summary>
public class DNSwipableGameState : DNGameState
{
	// Samples older than this are not used for the speed.
	private const float SPEED_WINDOW = 0.1f;

	private List<KeyValuePair<float, Vector2>> samples = new List<KeyValuePair<float, Vector2>>();

	public override bool OnMouseDown(Vector2 pos)
	{
		samples.Clear();
		AddSample(pos);
		return base.OnMouseDown(pos);
	}

	public override void OnMouseMove(Vector2 pos)
	{
		AddSample(pos);
		base.OnMouseMove(pos);
	}

	public override bool OnMouseUp(Vector2 pos)
	{
		AddSample(pos);
		return base.OnMouseUp(pos);
	}

	/// <summary>
	/// Pointer speed in units per second over the last 0.1 s of the drag.
	/// </summary>
	public Vector2 CalcSpeed()
	{
		if (samples.Count < 2)
			return Vector2.zero;
		KeyValuePair<float, Vector2> last = samples[samples.Count - 1];
		KeyValuePair<float, Vector2> first = samples[0];
		for (int i = samples.Count - 2; i >= 0; --i)
		{
			first = samples[i];
			if (last.Key - samples[i].Key >= SPEED_WINDOW)
				break;
		}
		float dt = last.Key - first.Key;
		if (dt <= 0f)
			return Vector2.zero;
		return (last.Value - first.Value) / dt;
	}

	private void AddSample(Vector2 pos)
	{
		samples.Add(new KeyValuePair<float, Vector2>(Time.time, pos));
		// Keeps only what the speed window can use.
		while (samples.Count > 2 && Time.time - samples[1].Key > SPEED_WINDOW)
			samples.RemoveAt(0);
	}
}
