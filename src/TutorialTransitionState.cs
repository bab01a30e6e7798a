/*
 * Fades a white overlay in over transitionTime, then, while it covers the screen, switches to the
 * play state, loads the first level, and stacks the tutorial animation and a shade-out of equal
 * length on top.
 */
using UnityEngine;
using DG.Tweening;

public class TutorialTransitionState : DNGameState
{

	private float transitionTime = 0.4f;

	public override void Init ()
	{
		SpriteRenderer white = Utils.CreateSprite("white");
		// Target size divided by native size makes the sprite cover exactly FIELD_WIDTH by
		// SCREEN_HEIGHT.
		white.transform.localScale = new Vector3(Constants.FIELD_WIDTH/white.bounds.size.x, Constants.SCREEN_HEIGHT/white.bounds.size.y);
		white.color = new Color(1,1,1,0);

		white.DOFade(1, transitionTime).OnComplete(OnEndShow);

		Utils.InitZ(white.transform);
	}

	private void OnEndShow()
	{
		// switch state
		DNStateManager.GetInstance().ChangeState("prefabs/states/playstate");
		PlayState.GetInstance().LoadFirstLevel();
		PlayState.GetInstance().RunGame(Constants.OUT_OF_BOUNDS_POS);

		DNStateManager.GetInstance().PushState("prefabs/states/tutorialanimationstate");

		DNStateManager.GetInstance().PushState<ShadeOutState>().SetTransitionTime(transitionTime);

	}

}
