/*
 * Fades a full-screen white sprite in over transitionTime; once it is opaque, OnEndShow rebuilds
 * the scene behind it. It sets the play state to endless, loads the first level and pushes the
 * main menu, then pushes a shade-out state.
 */
using DG.Tweening;
using UnityEngine;

public class PauseToMainMenuTransitionState : DNGameState 
{
    private float transitionTime = Constants.TRANSITION_TIME;

    public override void Init()
    {
        SpriteRenderer white = Utils.CreateSprite("white");
        white.transform.localScale = new Vector3(Constants.FIELD_WIDTH / white.bounds.size.x, Constants.SCREEN_HEIGHT / white.bounds.size.y);
        white.color = new Color(1f, 1f, 1f, 0f);
        white.DOFade(1f, transitionTime).OnComplete(OnEndShow);
        Utils.InitZ(white.transform);        
    }

    public void SetTransitionTime(float tm)
    {
        transitionTime = tm;
    }

    void OnEndShow()
    {
        PlayState.SetEndlessInitType();

        DNStateManager.GetInstance().ChangeState("prefabs/states/playstate");
        PlayState.GetInstance().LoadFirstLevel();
        DNStateManager.GetInstance().PushState("prefabs/states/mainmenustate");
        // The shade-out state gets the same duration, so the fade out matches the fade in.
        DNStateManager.GetInstance().PushState<ShadeOutState>().SetTransitionTime(transitionTime);
    }
}
