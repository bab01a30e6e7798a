/*
 * Covers the field with a white sprite and fades it to transparent at a linear rate, then pops
 * this state. SetTransitionTime restarts that fade with a new duration and needs Init to have
 * created the sprite first.
 */
using UnityEngine;
using DG.Tweening;

public class ShadeOutState : DNGameState
{
	SpriteRenderer white;

	float transitionTime = Constants.TRANSITION_TIME;
	public ShadeOutState() : base()
	{
	}

	public override void Init()
	{
		white = Utils.CreateSprite("white");
		white.transform.localScale = new Vector3(Constants.FIELD_WIDTH / white.bounds.size.x, Constants.SCREEN_HEIGHT / white.bounds.size.y);

		white.DOFade(0, transitionTime).SetEase(Ease.Linear).OnComplete(OnEndShow);
		Utils.InitZ(white.transform);
	}

	public void SetTransitionTime(float tm)
	{
		this.transitionTime = tm;
		white.DOKill();
		white.DOFade(0, transitionTime).SetEase(Ease.Linear).OnComplete(OnEndShow);
	}

	void OnEndShow()
	{
		DNStateManager.GetInstance().PopState();
	}
}
