/*
 * Sets x and y scale to startScale, keeping z, then tweens to endScale with OutBack overshoot; the
 * defaults grow the object from zero in 0.3 s.
 */
using DG.Tweening;
using UnityEngine;

public class DNAnimatorShowScale : DNShowGuiTweenBase
{
	public float startScale = 0;
	public float delay = 0f;
	public float endScale = 1;
	public float duration = 0.3f;

	public Ease ease = Ease.OutBack;

    public override void Run()
    {
        transform.localScale = new Vector3(startScale, startScale, transform.localScale.z);
		transform.DOScale(endScale, duration).SetDelay(delay).SetEase(ease);
	}
}
