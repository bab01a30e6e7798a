/*
 * Fades the attached Text linearly to zero alpha after delay, first killing its running tweens,
 * then destroys any DNAnimatorShowTextColorBlinking or DNAnimatorTextAlphaBlinker on the same
 * object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DNAnimatorHideTextAlpha : DNHideGuiTweenBase
{
	public float delay = 0;
	public float duration = 0.3f;

    public override void Run()
    {
		Text textComponent = GetComponent<Text>();
        if (!!textComponent)
        {
            textComponent.DOKill();
            textComponent.DOFade(0, duration).SetDelay(delay).SetEase(Ease.Linear);
        }
        else
        {
            Debug.LogError("script attached to nontext object");
        }

        DNAnimatorShowTextColorBlinking animationBlinker = GetComponent<DNAnimatorShowTextColorBlinking>();
        if (!!animationBlinker)
        {
            // Unity's Destroy takes effect at the end of the frame, so the blinker may still act
            // once more this frame.
            Destroy(animationBlinker);
        }

        DNAnimatorTextAlphaBlinker textAlphaBlinker = GetComponent<DNAnimatorTextAlphaBlinker>();
        if (!!textAlphaBlinker)
        {
            Destroy(textAlphaBlinker);
        }
    }
}
