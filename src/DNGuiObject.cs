using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A touchable piece of a state's GUI. Its hit area is the world bounds of its SpriteRenderer, or
/// of its children's SpriteRenderers when it has none; a release over it after a press calls the
/// handler.
/// </summary>
public class DNGuiObject : DNGameObject
{
	private const float ALPHA_ANIM_TIME = 0.3f;
	// A press that moves farther than this is a drag (e.g. a swipe), not a click.
	private const float DRAG_DISTANCE = 40f;

	public bool inputEnabled = true;

	private Action handler;
	private bool pressed = false;
	private Vector2 pressPos;
	private bool looksPressed = false;
	// Faded out by RunHideWithAlphaAnim: takes no presses until shown again.
	private bool hiddenByAlpha = false;

	public void SetHandler(Action handler)
	{
		this.handler = handler;
	}

	/// <summary>
	/// Whether a click does something, so the state lets this object take presses.
	/// </summary>
	protected internal virtual bool HasAction()
	{
		return handler != null;
	}

	protected virtual void OnClick()
	{
		if (handler != null)
			handler();
	}

	/// <summary>
	/// Press feedback; plain GUI objects show none.
	/// </summary>
	protected virtual void ShowPressed(bool down)
	{
	}

	private bool CanTakeInput()
	{
		return inputEnabled && !hiddenByAlpha && gameObject.activeInHierarchy;
	}

	public bool HitTest(Vector2 pos)
	{
		Bounds bounds;
		SpriteRenderer own = GetComponent<SpriteRenderer>();
		if (own != null)
		{
			bounds = own.bounds;
		}
		else
		{
			SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
			if (renderers.Length == 0)
				return false;
			bounds = renderers[0].bounds;
			for (int i = 1; i < renderers.Length; ++i)
				bounds.Encapsulate(renderers[i].bounds);
		}
		return pos.x >= bounds.min.x && pos.x <= bounds.max.x && pos.y >= bounds.min.y && pos.y <= bounds.max.y;
	}

	/// <summary>
	/// Presses the object when the point is on it and it takes input; returns whether it did.
	/// </summary>
	public virtual bool OnMouseDown(Vector2 pos)
	{
		if (!CanTakeInput() || !HitTest(pos))
		{
			CancelPress();
			return false;
		}
		pressed = true;
		pressPos = pos;
		SetLook(true);
		return true;
	}

	public virtual void OnMouseMove(Vector2 pos)
	{
		if (!pressed)
			return;
		if (Vector2.Distance(pos, pressPos) > DRAG_DISTANCE)
			CancelPress();
		else
			SetLook(HitTest(pos));
	}

	/// <summary>
	/// Ends a press; clicks when the release is over the object, returning whether that did something.
	/// </summary>
	public virtual bool OnMouseUp(Vector2 pos)
	{
		if (!pressed)
			return false;
		CancelPress();
		if (!CanTakeInput() || !HitTest(pos) || Vector2.Distance(pos, pressPos) > DRAG_DISTANCE)
			return false;
		OnClick();
		return HasAction();
	}

	public void CancelPress()
	{
		pressed = false;
		SetLook(false);
	}

	private void SetLook(bool down)
	{
		if (looksPressed == down)
			return;
		looksPressed = down;
		ShowPressed(down);
	}

	public void RunShowWithAlphaAnim(float delay)
	{
		hiddenByAlpha = false;
		foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>(true))
		{
			sprite.DOKill();
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0f);
			sprite.DOFade(1f, ALPHA_ANIM_TIME).SetDelay(delay);
		}
		foreach (Text text in GetComponentsInChildren<Text>(true))
		{
			text.DOKill();
			text.color = new Color(text.color.r, text.color.g, text.color.b, 0f);
			text.DOFade(1f, ALPHA_ANIM_TIME).SetDelay(delay);
		}
	}

	public void RunHideWithAlphaAnim(float delay)
	{
		hiddenByAlpha = true;
		CancelPress();
		foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>(true))
		{
			sprite.DOKill();
			sprite.DOFade(0f, ALPHA_ANIM_TIME).SetDelay(delay);
		}
		foreach (Text text in GetComponentsInChildren<Text>(true))
		{
			text.DOKill();
			text.DOFade(0f, ALPHA_ANIM_TIME).SetDelay(delay);
		}
	}
}
