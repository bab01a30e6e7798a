/*
 * Tweens only the y scale to endScaleY; the defaults flatten the object to zero height in 0.3 s.
 */
using DG.Tweening;
using UnityEngine;

public class DNAnimatorHideScaleY : DNHideGuiTweenBase
{
    public float endScaleY = 0;
	public float delay = 0f;
	public float duration = 0.3f;

	public Ease ease = Ease.InCirc;

    public override void Run()
    {
		transform.DOScaleY(endScaleY, duration).SetDelay(delay).SetEase(ease);
	}
}
