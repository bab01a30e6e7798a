using UnityEngine;

/// <summary>
/// Adds the points from aimed shots toward the goal, while OnRun switches the play state to
/// poisoned arrows. The description joins the score text with the no-injure condition.
/// </summary>
public class ChallengeScoreNoInjure : ChallengeBase
{
    int goal;
    int value;

    public ChallengeScoreNoInjure(int goal)
    {
        this.goal = goal;
        this.descriptionText = DNStringManager.GetInstance().GetString("CHALLENGE_SCORE").Replace("%", goal.ToString())
            + "\n" + DNStringManager.GetInstance().GetString("CHALLENGE_CONDITION_NO_INJURE");
    }

    public override ChallengeResult ReportAction(ChallengeAction action, int data)
    {
        if (action == ChallengeAction.scorePointsAimedAndShot)
        {
            value += data;
        }
        // ReportAction has no fail case of its own; it only returns completed once the summed
        // points reach the goal.
        if (value >= goal)
        {
            return ChallengeResult.completed;
        }
        return ChallengeResult.none;
    }

    public override string GetProgressString()
    {
        return value.ToString() + "/" + goal;
    }

    public override void OnRun()
    {
        PlayState.GetInstance().PoisonedArrows();
    }

    public override ChallengeIconID GetIconID()
    {
        return ChallengeIconID.score;
    }
}
