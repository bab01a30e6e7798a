/// <summary>
/// Completes when a buyUpgrade report reaches goal. Progress shows upgrades purchased out of goal,
/// and % in the description becomes goal.
/// </summary>
public class HatChallengeUpgrades : HatChallengeBase
{
	int goal;
	public HatChallengeUpgrades(int goal)
	{
		this.goal = goal;
		descriptionText = DNStringManager.GetInstance().GetString("HC_UPGRADES").Replace("%", goal.ToString());
	}

	public override void ReportAction (HatChallengeAction action, int data)
	{
		if (action == HatChallengeAction.buyUpgrade &&  data >= goal) {
			Complete();
		}
	}

	public override string GetProgressString ()
	{
		return GameData.GetInstance().GetUpgradesPurchased().ToString() + " / " + goal;
	}
}
