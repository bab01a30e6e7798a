/*
 * Snaps the object to the start x and y, keeping z, then tweens it to the end position after delay
 * with an OutCirc ease by default; with the all-zero defaults it stays put.
 */
using DG.Tweening;
using UnityEngine;

public class DNAnimatorShowPosition : DNShowGuiTweenBase
{
	public float delay =  0;
	public float duration = 0.3f;

	public float startPositionX = 0f;
	public float startPositionY = 0f;
	public float endPositionX = 0f;
	public float endPositionY = 0f;

	public Ease ease = Ease.OutCirc;

    public override void Run()
    {
		transform.localPosition = new Vector3(startPositionX, startPositionY, transform.localPosition.z);
        transform.DOLocalMove(new Vector3(endPositionX, endPositionY, transform.localPosition.z), duration).SetDelay(delay).SetEase(ease);
    }
}
