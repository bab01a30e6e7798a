/// <summary>
/// Completes when a resurrect report reaches goal. Progress shows the saved resurrection count out
/// of goal, and % in the description becomes goal.
/// </summary>
public class HatChallengeResurrect : HatChallengeBase
{
	int goal;
	public HatChallengeResurrect (int goal)
	{
		this.goal = goal;
		descriptionText = DNStringManager.GetInstance().GetString("HC_RESURRECT").Replace("%", goal.ToString());
	}

	public override void ReportAction (HatChallengeAction action, int data)
	{
		if (action == HatChallengeAction.resurrect &&  data >= goal) {
			Complete();
		}
	}

	public override string GetProgressString ()
	{
		return GameData.GetInstance().GetResurrectionsCount().ToString() + " / " + goal;
	}
}
