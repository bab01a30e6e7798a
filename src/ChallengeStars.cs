/*
 * Tracks a star-collecting challenge: each collectStar report adds one, and any report returns
 * completed once the count reaches the goal. OnRun asks PlayState for one special level with
 * stars.
 */
using System;


public class ChallengeStars : ChallengeBase {
	private int goal;
	private int value;

	public ChallengeStars(int goal)
	{
		this.goal = goal;
		descriptionText = DNStringManager.GetInstance().GetString("CHALLENGE_STARS").Replace("%", goal.ToString());
	}

	public override ChallengeResult ReportAction(ChallengeAction action, int data)
	{
		if (action == ChallengeAction.collectStar) {
			this.value++;
		}

		// A goal of 0 or less completes on the first report.
		if (this.value >= goal) {
			return ChallengeResult.completed;
		}

		return ChallengeResult.none;
	}

	public override string GetProgressString()
	{
		return value.ToString() + "/" + goal.ToString();
	}

	public override ChallengeIconID GetIconID()
	{
		return ChallengeIconID.stars;
	}


	public override void OnRun()
	{
		PlayState.GetInstance().NeedSpecialLevels(1, (Level lvl) => lvl.hasStars);
	}
}
