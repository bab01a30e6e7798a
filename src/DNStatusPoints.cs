/*
 * Builds one dot sprite per page under this object, spaced distance apart and centred on it. The
 * current dot is opaque and the others drop to OTHER_ALPHA. Init rebuilds the row and reapplies
 * the stored current index.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Page dots: one per page, centred on this object; the current one is opaque.
/// </summary>
public class DNStatusPoints : MonoBehaviour
{
	public Sprite pointSprite;
	public float distance = 40f;

	private const float OTHER_ALPHA = 0.35f;

	private List<SpriteRenderer> points = new List<SpriteRenderer>();
	private int current = 0;

	public void Init(int count)
	{
		foreach (SpriteRenderer point in points)
		{
			if (point)
				Destroy(point.gameObject);
		}
		points.Clear();

		for (int i = 0; i < count; ++i)
		{
			GameObject go = new GameObject("point_" + i);
			go.transform.SetParent(transform, false);
			// With count 3 and distance 40, the offsets are -40, 0 and 40.
			go.transform.localPosition = new Vector3((i - (count - 1) / 2f) * distance, 0f);
			SpriteRenderer point = go.AddComponent<SpriteRenderer>();
			point.sprite = pointSprite;
			points.Add(point);
		}
		SetCurrentPoint(current);
	}

	/// <summary>
	/// An index outside 0..count-1 leaves every dot faint.
	/// </summary>
	public void SetCurrentPoint(int index)
	{
		current = index;
		for (int i = 0; i < points.Count; ++i)
		{
			Color color = points[i].color;
			points[i].color = new Color(color.r, color.g, color.b, i == current ? 1f : OTHER_ALPHA);
		}
	}
}
