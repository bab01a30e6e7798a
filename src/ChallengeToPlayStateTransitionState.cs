/*
 * Fades a full-screen white sprite in, then replaces the current state with the play state, starts
 * the stored challenge on it, and pushes a ShadeOutState with the same duration. SetTransitionTime
 * affects the fade-in only if it is called before Init runs.
 */
using DG.Tweening;

using UnityEngine;

public class ChallengeToPlayStateTransitionState : DNGameState {
	private int number;

	private float transitionTime = 0.4f;

	public ChallengeToPlayStateTransitionState() {
	}

	public void SetData(int number) {
		this.number = number;
	}

	public override void Init() {
		SpriteRenderer white = Utils.CreateSprite("white");
		// Scales the sprite so it spans the field width and the full screen height.
		white.transform.localScale = new Vector3(Constants.FIELD_WIDTH / white.bounds.size.x, Constants.SCREEN_HEIGHT / white.bounds.size.y);
		white.color = new Color(1f, 1f, 1f, 0f);
		white.DOFade(1f, transitionTime).OnComplete(OnEndShow);
		Utils.InitZ(white.transform);
	}

	public void SetTransitionTime(float tm) {
		transitionTime = tm;
	}

	private void OnEndShow() {
		PlayState.SetChallengeInitType();
		DNStateManager.GetInstance().ChangeState("prefabs/states/playstate");
		PlayState.GetInstance().RunChallenge(number);
		PlayState.GetInstance().LoadFirstLevel();
		PlayState.GetInstance().RunChallengeGame();
		DNStateManager.GetInstance().PushState<ShadeOutState>().SetTransitionTime(transitionTime);
	}
}
