/*
 * Fades a white sprite over the field to opaque over TRANSITION_TIME, then replaces the current
 * state with the one named through SetNextState, without fading back out. SetNextState must be
 * called before the fade ends.
 */
using UnityEngine;
using DG.Tweening;

public class ShadeInNoShadeOutState : DNGameState
{
	string nextStateResourceName;
	public ShadeInNoShadeOutState() : base()
	{
	}

	public override void Init()
	{
		SpriteRenderer white = Utils.CreateSprite("white");
		white.transform.localScale = new Vector3(Constants.FIELD_WIDTH / white.bounds.size.x, Constants.SCREEN_HEIGHT / white.bounds.size.y);
		white.color = new Color(1, 1, 1, 0);
		white.DOFade(1, Constants.TRANSITION_TIME).OnComplete(OnEndShow);
		Utils.InitZ(white.transform);
	}

	public void SetNextState(string next)
	{
		nextStateResourceName = next;
	}

	void OnEndShow()
	{
		DNStateManager.GetInstance().ChangeState(nextStateResourceName);
	}
}
