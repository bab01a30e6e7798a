/*
 * Base for hat challenges: subclasses set descriptionText and override ReportAction to call
 * Complete, and once completed a challenge stays completed.
 */
using System;

public abstract class HatChallengeBase
{
	protected string descriptionText;
	bool completed;

	protected HatChallengeBase ()
	{
	}

	public virtual void ReportAction (HatChallengeAction action, int data) {

	}

	public virtual string GetProgressString () {
		return String.Empty;
	}

	public string GetDescription () {
		return descriptionText;
	}

	public void Complete () {
		completed = true;
	}

	public bool IsCompleted () {
		return completed;
	}
}
