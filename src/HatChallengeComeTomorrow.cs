/*
 * Completes on any playDay report of 1 or more, and its progress string is always empty, the same
 * as the base default.
 */
using System;

public class HatChallengeComeTomorrow : HatChallengeBase
{
	public HatChallengeComeTomorrow ()
	{
		descriptionText = DNStringManager.GetInstance().GetString("HC_COME_TOMORROW");
	}

	public override void ReportAction (HatChallengeAction action, int data)
	{
		if (action == HatChallengeAction.playDay  && data >= 1) {
			Complete();
		}
	}

	public override string GetProgressString ()
	{
		return String.Empty;
	}
}
