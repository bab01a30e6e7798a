using UnityEngine;

/// <summary>
/// Toggles the sound on click and shows whether it is on: spriteOn / spriteOff when both are set,
/// otherwise a grey tint while off.
/// </summary>
public class DNButtonSound : DNButtonIcon
{
	public Sprite spriteOn;
	public Sprite spriteOff;

	private static readonly Color OFF_TINT = new Color(0.45f, 0.45f, 0.45f);

	public override void Init()
	{
		ShowState();
	}

	protected virtual bool IsOn()
	{
		return GameData.GetInstance().IsSoundOn();
	}

	protected virtual void SetOn(bool on)
	{
		GameData.GetInstance().SetSound(on);
	}

	protected internal override bool HasAction()
	{
		return true;
	}

	protected override void OnClick()
	{
		SetOn(!IsOn());
		ShowState();
		base.OnClick();
	}

	private void ShowState()
	{
		bool on = IsOn();
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		if (sprite == null)
			return;
		if (spriteOn != null && spriteOff != null)
		{
			sprite.sprite = on ? spriteOn : spriteOff;
			return;
		}
		Color tint = on ? Color.white : OFF_TINT;
		sprite.color = new Color(tint.r, tint.g, tint.b, sprite.color.a);
	}
}
