/// <summary>
/// Completes when a score report reaches goal. It has no progress override, so its progress string
/// is empty.
/// </summary>
public class HatChallengeScore : HatChallengeBase
{
	int goal;
	public HatChallengeScore(int goal)
	{
		this.goal = goal;
		descriptionText = DNStringManager.GetInstance().GetString("HC_SCORE").Replace("%", goal.ToString());
	}

	public override void ReportAction (HatChallengeAction action, int data)
	{
		if (action == HatChallengeAction.score &&  data >= goal) {
			Complete();
		}
	}
}
