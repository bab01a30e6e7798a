/*
 * Moves the object up by half of H_DIFF when top is true, otherwise down; repeated Run calls
 * accumulate the shift.
 */
using UnityEngine;

public class DNAnimatorHalfEdgeSticker : DNShowGuiTweenBase
{
	public bool top = true;

    override public void Run()
    {
        if (top)
        {
            transform.localPosition += new Vector3(0, Constants.H_DIFF / 2);
        }
        else
        {
            transform.localPosition -= new Vector3(0, Constants.H_DIFF / 2);
        }

    }
}
