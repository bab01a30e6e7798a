/// <summary>
/// Completes on a playDay report of at least 2. Progress shows play days in a row plus one, so a
/// count of 2 shows 3 / 3.
/// </summary>
public class HatChallengeCome3Days : HatChallengeBase
{
	public HatChallengeCome3Days ()
	{
		descriptionText = DNStringManager.GetInstance().GetString("HC_3_WEEK");
	}

	public override void ReportAction (HatChallengeAction action, int data)
	{
		if (action == HatChallengeAction.playDay  && data >= 2) {
			Complete();
		}
	}

	public override string GetProgressString ()
	{
		return (GameData.GetInstance().CalcPlayDaysInARow() + 1).ToString() + " / 3";
	}
}
