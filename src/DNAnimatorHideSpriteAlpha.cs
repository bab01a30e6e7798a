/*
 * Fades the attached sprite linearly to endValue alpha after delay, killing its running tweens
 * first so an earlier fade cannot compete.
 */
using DG.Tweening;
using UnityEngine;

public class DNAnimatorHideSpriteAlpha : DNHideGuiTweenBase
{
	public float delay = 0f;
	public float endValue = 0f;
	public float duration = 0.3f;

    public override void Run()
    {
        SpriteRenderer spriter = GetComponent<SpriteRenderer>();
        if (spriter)
        {
            spriter.DOKill();
            spriter.DOFade(endValue, duration).SetDelay(delay).SetEase(Ease.Linear);
        }
        else
        {
            Debug.LogError("script attached to nonsprite object");
        }
    }
}
