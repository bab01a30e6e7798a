/// <summary>
/// Completes when an endGameInChallengeMode report reaches goal. Progress shows challenges played
/// out of goal, e.g. 7 / 10, and % in the description becomes goal.
/// </summary>
public class HatChallengePlayChallenge : HatChallengeBase
{
	int goal;
	public HatChallengePlayChallenge (int goal)
	{
		this.goal = goal;
		descriptionText = DNStringManager.GetInstance().GetString("HC_CHALLENGE_PLAYS").Replace("%", goal.ToString());
	}

	public override void ReportAction (HatChallengeAction action, int data)
	{
		if (action == HatChallengeAction.endGameInChallengeMode &&  data >= goal) {
			Complete();
		}
	}

	public override string GetProgressString ()
	{
		return GameData.GetInstance().GetChallengesPlayed().ToString() + " / " + goal;
	}
}
