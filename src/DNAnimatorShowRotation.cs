/*
 * Sets the z rotation to startRotation, then adds endRotation degrees about world z, so the
 * defaults spin the object one full turn in 0.3 s.
 */
using DG.Tweening;
using UnityEngine;

public class DNAnimatorShowRotation : DNShowGuiTweenBase
{
	public float startRotation = 0;
	public float delay = 0f;
	public float endRotation = 360f;
	public float duration = 0.3f;

	public Ease ease = Ease.OutCirc;

    public override void Run()
    {
        transform.rotation = Quaternion.Euler(0, 0, startRotation);
        transform.DORotate(new Vector3(0,0,endRotation), duration, RotateMode.WorldAxisAdd).SetDelay(delay).SetEase(ease);
    }
}
