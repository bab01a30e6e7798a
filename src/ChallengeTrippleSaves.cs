/*
 * Counts scorePointsAimedAndShot reports whose data equals 3 and returns completed once that count
 * reaches the goal; OnRun requests three special levels flagged trippleSaves.
 */
using System;


public class ChallengeTrippleSaves : ChallengeBase {
	private int goal;
	private int value;

	public ChallengeTrippleSaves(int goal)
	{
		this.goal = goal;
		descriptionText = DNStringManager.GetInstance().GetString("CHALLENGE_TRIPPLE_SAVES").Replace("%", goal.ToString());
	}

	public override ChallengeResult ReportAction(ChallengeAction action, int data)
	{
		// Data of 2 or 4 leaves the count unchanged; only exactly 3 counts.
		if (action == ChallengeAction.scorePointsAimedAndShot && data == 3) {
			this.value++;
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

	public override ChallengeIconID GetIconID()
	{
		return ChallengeIconID.trippleSaves;
	}


	public override void OnRun()
	{
		PlayState.GetInstance().NeedSpecialLevels(3, (Level lvl) => lvl.trippleSaves);
	}
}
