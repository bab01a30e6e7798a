/*
 * Builds one DOTween sequence: rise to y 2 while rotating, then squash the y scale to 0.2, with an
 * x move running alongside, and play it four times as a yoyo.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 链式动画
/// </summary>
public class Sequences : MonoBehaviour
{
    /// <summary>
    /// 动画对象
    /// </summary>
    public Transform target;
    void Start()
    {
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(target.DOMoveY(2, 1, false));
        mySequence.Join(target.DORotate(new Vector3(0, 135), 1, RotateMode.Fast));
        mySequence.Append(target.DOScaleY(0.2f, 1));
        // Duration() is read before Insert, so the relative x move of 4 lasts 2 s, the length of
        // the two appended steps.
        mySequence.Insert(0, target.DOMoveX(4, mySequence.Duration()).SetRelative());
        mySequence.SetLoops(4, LoopType.Yoyo);
    }
}
