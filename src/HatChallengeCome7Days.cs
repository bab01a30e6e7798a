/// <summary>
/// Completes on a playDay report of at least 6. Progress shows play days in a row plus one, so a
/// count of 6 shows 7 / 7.
/// </summary>
public class HatChallengeCome7Days : HatChallengeBase
{
	public HatChallengeCome7Days ()
	{
		descriptionText = DNStringManager.GetInstance().GetString("HC_COME_WEEK");
	}

	public override void ReportAction (HatChallengeAction action, int data)
	{
		if (action == HatChallengeAction.playDay  && data >= 6) {
			Complete();
		}
	}

	public override string GetProgressString ()
	{
		return (GameData.GetInstance().CalcPlayDaysInARow() + 1).ToString() + " / 7";
	}
}
