/*
 * Adds the points from aimed shots toward the goal, while OnRun limits the player to arrowsLimit
 * arrows. The description joins the score text with the arrow-limit condition.
 */
using UnityEngine;

public class ChallengeScoreArrowsLimited : ChallengeBase
{
    int goal;
    int value;
    int arrowsLimit;

    public ChallengeScoreArrowsLimited(int goal, int arrows_limit)
    {
        this.goal = goal;
        this.arrowsLimit = arrows_limit;
        this.descriptionText = DNStringManager.GetInstance().GetString("CHALLENGE_SCORE").Replace("%", goal.ToString())
                    + "\n" + DNStringManager.GetInstance().GetString("CHALLENGE_CONDITION_LIMITED_ARROWS").Replace("%", arrows_limit.ToString());
    }

    public override ChallengeResult ReportAction(ChallengeAction action, int data)
    {
        // outOfArrows is checked first and fails the challenge even if the total had already
        // reached the goal. For example, goal 10 with 10 points still returns failed on
        // outOfArrows.
        if (action == ChallengeAction.outOfArrows)
        {
            return ChallengeResult.failed;
        }
        if (action == ChallengeAction.scorePointsAimedAndShot)
        {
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

    public override void OnRun()
    {
        PlayState.GetInstance().LimitArrows(arrowsLimit);
    }

    public override ChallengeIconID GetIconID()
    {
        return ChallengeIconID.score;
    }
}
