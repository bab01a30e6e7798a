/*
 * Initialises DOTween, then moves cubeA and cubeB by (-2, 2, 0) from their start over one second,
 * looping forever back and forth; cubeB uses the generic getter/setter tween for the same effect.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 最基础的例子
/// </summary>
public class Basics : MonoBehaviour
{
    /// <summary>
    /// Cube 移动的物体
    /// </summary>
    public Transform cubeA;
    public Transform cubeB;
    void Start()
    {
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
    }
}
