/*
 * Tracks a star challenge that fails on injury: collectStar reports add one, an injureHangman
 * report returns failed, and otherwise reaching the goal returns completed. OnRun turns on
 * poisoned arrows and requests one level with stars.
 */
using System;


public class ChallengeStarsNoInjure : ChallengeBase {
	private int goal;
	private int value;

	public ChallengeStarsNoInjure(int goal)
	{
		this.goal = goal;
		descriptionText = DNStringManager.GetInstance().GetString("CHALLENGE_STARS").Replace("%", goal.ToString()) + "\n" + DNStringManager.GetInstance().GetString("CHALLENGE_CONDITION_NO_INJURE");
	}

	public override ChallengeResult ReportAction(ChallengeAction action, int data)
	{
		if (action == ChallengeAction.collectStar) {
			this.value++;
		}

		// Checked before the goal, so an injury reported after the goal is met still returns
		// failed.
		if (action == ChallengeAction.injureHangman) {
			return ChallengeResult.failed;
		}

		if (this.value >= goal) {
			return ChallengeResult.completed;
		}

		return ChallengeResult.none;
	}

	public override string GetProgressString()
	{
		return value.ToString() + "/" + goal.ToString();
	}

	public override void OnRun()
	{
		PlayState.GetInstance().PoisonedArrows();
		PlayState.GetInstance().NeedSpecialLevels(1, (Level lvl) => lvl.hasStars);
	}

	public override ChallengeIconID GetIconID()
	{
		return ChallengeIconID.stars;
	}
}
