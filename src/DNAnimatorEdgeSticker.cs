/*
 * Moves the object up by H_DIFF when top is true, otherwise down; each Run call adds the shift
 * again.
 */
using UnityEngine;

public class DNAnimatorEdgeSticker : DNShowGuiTweenBase
{
	public bool top = true;

    public override void Run()
    {
        if (top)
        {
            transform.localPosition += new Vector3(0, Constants.H_DIFF);
        }
        else
        {
            transform.localPosition -= new Vector3(0, Constants.H_DIFF);
        }
    }
}
