using UnityEngine;

/// <summary>
/// A tab button: white while selected, grey otherwise (alpha is left to the fades).
/// </summary>
public class DNRadioButton : DNButtonIcon
{
	private static readonly Color UNSELECTED_TINT = new Color(0.6f, 0.6f, 0.6f);

	public void Select(bool selected)
	{
		Color tint = selected ? Color.white : UNSELECTED_TINT;
		foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>(true))
			sprite.color = new Color(tint.r, tint.g, tint.b, sprite.color.a);
	}
}
