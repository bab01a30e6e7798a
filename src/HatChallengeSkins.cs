/// <summary>
/// Completes when an unlockSkin report reaches goal. Progress shows unlocked skins out of goal, and
/// % in the description becomes goal.
/// </summary>
public class HatChallengeSkins	: HatChallengeBase
{
	int goal;
	public HatChallengeSkins(int goal)
	{
		this.goal = goal;
		descriptionText = DNStringManager.GetInstance().GetString("HC_SKINS").Replace("%", goal.ToString());
	}

	public override void ReportAction (HatChallengeAction action, int data)
	{
		if (action == HatChallengeAction.unlockSkin &&  data >= goal) {
			Complete();
		}
	}

	public override string GetProgressString ()
	{
		return GameData.GetInstance().GetUnlockedSkinsCount().ToString() + " / " + goal;
	}
}
