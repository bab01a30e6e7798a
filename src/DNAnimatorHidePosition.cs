/*
 * Tweens local position to the end x and y after delay, keeping the current z; the defaults move
 * the object to the origin in 0.3 s.
 */
using DG.Tweening;
using UnityEngine;

public class DNAnimatorHidePosition : DNHideGuiTweenBase
{
	public float delay =  0;
	public float duration = 0.3f;

	public float endPositionX = 0f;
	public float endPositionY = 0f;

	public Ease ease = Ease.InCirc;

    public override void Run()
    {
        transform.DOLocalMove(new Vector3(endPositionX, endPositionY, transform.localPosition.z), duration).SetDelay(delay).SetEase(ease);
    }
}
