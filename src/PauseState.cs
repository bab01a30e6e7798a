/*
 * Pause overlay shown during play. Continue, or Android back, runs the hide tweens and pops this
 * state after 0.7 s through a DNTimer. Exit kills the play state's tweens and pushes the
 * transition to the main menu.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PauseState : DNGameState 
{
    public DNButtonUpDownIcon continueButton;
    public DNButtonUpDownIcon exitButton;
    public Text challenge;
    public Text challengeNumber;

    public void SetChallengeText(int number, string text)
    {
        // The challenge number is zero-based; for example, 0 is shown as the localized CHALLENGE
        // word followed by 1.
        challengeNumber.text = DNStringManager.GetInstance().GetString("CHALLENGE") + " " + (number + 1);
        challenge.text = text;
    }

    public override void Init()
    {
        exitButton.SetHandler(OnExitTouch);
        continueButton.SetHandler(OnContinueTouch);
    }

    private void OnContinueTouch()
    {   
        RunHideGuiTweens();
        AddGameObject(new DNTimer(DNStateManager.GetInstance().PopState, 0.7f, 1));
    }

    void OnExitTouch()
    {
        PlayState.GetInstance().KillTweens();
        DNStateManager.GetInstance().PushState<PauseToMainMenuTransitionState>();
    }

    public override void OnAndroidBackTouch()
    {
        OnContinueTouch();
    }
}
