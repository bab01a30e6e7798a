/*
 * Adds the points from each aimed shot to a running total and completes once the total reaches the
 * goal. There is no OnRun override, so the play state is left unchanged.
 */
using UnityEngine;

public class ChallengeScore : ChallengeBase
{
    int goal;
    int value;

    public ChallengeScore(int goal)
    {
        this.goal = goal;
        this.descriptionText = DNStringManager.GetInstance().GetString("CHALLENGE_SCORE").Replace("%", goal.ToString());
    }

    public override ChallengeResult ReportAction(ChallengeAction action, int data)
    {
        if (action == ChallengeAction.scorePointsAimedAndShot)
        {
            // The total grows by the reported points, so with goal 10, shots of 4, 3 and 3
            // complete on the third report.
            value += data;
        }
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

    public override ChallengeIconID GetIconID()
    {
        return ChallengeIconID.score;
    }
}
