/// <summary>
/// Completes when a completeChallenge report reaches goal. Progress compares the saved
/// completed-challenge count with goal, e.g. 3 / 5, and % in the description becomes goal.
/// </summary>
public class HatChallengeCompleteChallenge : HatChallengeBase
{
	int goal;
	public HatChallengeCompleteChallenge (int goal)
	{
		this.goal = goal;
		descriptionText = DNStringManager.GetInstance().GetString("HC_CHALLENGES").Replace("%", goal.ToString());
	}

	public override void ReportAction (HatChallengeAction action, int data)
	{
		if (action == HatChallengeAction.completeChallenge &&  data >= goal) {
			Complete();
		}
	}

	public override string GetProgressString ()
	{
		return GameData.GetInstance().GetChallengesCompleted().ToString() + " / " + goal;
	}
}
