/// <summary>
/// Hat challenge that completes when an endless-mode game ends with a reported value of at least
/// goal; every % in its description is replaced by the goal.
/// </summary>
public class CharacterChallengePlayEndlessMode : HatChallengeBase
{
	int goal;
	public CharacterChallengePlayEndlessMode (int goal)
	{
		this.goal = goal;
		descriptionText = DNStringManager.GetInstance().GetString("HC_ENDLESS_PLAYS").Replace("%", goal.ToString());
	}

	public override void ReportAction (HatChallengeAction action, int data)
	{
		if (action == HatChallengeAction.endGameInEndlessMode &&  data >= goal) {
			Complete();
		}
	}

	public override string GetProgressString ()
	{
		return GameData.GetInstance().GetEndlessGameplays().ToString() + " / " + goal;
	}
}
