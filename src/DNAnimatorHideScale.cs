/*
 * Tweens uniform scale to endScale after delay; the defaults shrink the object to zero in 0.3 s.
 */
using UnityEngine;
using DG.Tweening;

public class DNAnimatorHideScale : DNHideGuiTweenBase
{
	public float endScale = 0;
	public float delay = 0f;
	public float duration = 0.3f;

	public Ease ease = Ease.InCirc;

    public override void Run()
    {
		transform.DOScale(endScale, duration).SetDelay(delay).SetEase(ease);
	}
}
