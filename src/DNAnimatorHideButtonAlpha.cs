/*
 * Hands hiding to the DNGuiObject on the same object, passing delay to its alpha animation, and
 * logs an error if there is none.
 */
using UnityEngine;
using DG.Tweening;

public class DNAnimatorHideButtonAlpha : DNHideGuiTweenBase
{
	public float delay = 0;

    override public void Run()
    {
        DNGuiObject guiObject = GetComponent<DNGuiObject>();
        if (!!guiObject)
        {
            guiObject.RunHideWithAlphaAnim(delay);

        } else
        {
            Debug.LogError("it can be attached only to DNGuiObject");
        }
    }
}
