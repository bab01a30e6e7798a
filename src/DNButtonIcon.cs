using UnityEngine;

/// <summary>
/// A button that shrinks a little while pressed.
/// </summary>
public class DNButtonIcon : DNGuiObject
{
	private const float PRESSED_SCALE = 0.9f;

	protected override void ShowPressed(bool down)
	{
		// Relative, so it adds to whatever scale tweens are doing.
		float k = down ? PRESSED_SCALE : 1f / PRESSED_SCALE;
		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3(scale.x * k, scale.y * k, scale.z);
	}
}
