using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pooled button of one challenge in the grid: its number, and a completed or locked look.
/// A locked one takes no input.
/// </summary>
public class DNButtonChallenge : DNButtonIcon
{
	public Text text;
	public GameObject completedIcon;
	public GameObject lockIcon;

	private static readonly Color LOCKED_TINT = new Color(0.5f, 0.5f, 0.5f);

	public void SetCompleted()
	{
		if (completedIcon)
			completedIcon.SetActive(true);
	}

	public void SetLocked()
	{
		inputEnabled = false;
		if (lockIcon)
		{
			lockIcon.SetActive(true);
			text.gameObject.SetActive(false);
		}
		SetTint(LOCKED_TINT);
	}

	/// <summary>
	/// Back to a plain open button, as the pool needs it for the next spawn.
	/// </summary>
	public void OnDespawned()
	{
		inputEnabled = true;
		CancelPress();
		if (completedIcon)
			completedIcon.SetActive(false);
		if (lockIcon)
			lockIcon.SetActive(false);
		if (text)
			text.gameObject.SetActive(true);
		SetTint(Color.white);
	}

	private void SetTint(Color tint)
	{
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		if (sprite)
			sprite.color = new Color(tint.r, tint.g, tint.b, sprite.color.a);
	}
}
