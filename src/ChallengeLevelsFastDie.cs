/*
 * Counts cleared levels toward the goal, while OnRun switches the play state into fast-die mode.
 * The description joins the level-count text with the fast-die condition.
 */
using UnityEngine;

public class ChallengeLevelsFastDie : ChallengeBase
{
    int goal;
    int value;

    public ChallengeLevelsFastDie(int goal)
    {
        this.goal = goal;
        this.descriptionText = DNStringManager.GetInstance().GetString("CHALLENGE_LEVELS").Replace("%", goal.ToString()) + "\n" + DNStringManager.GetInstance().GetString("CHALLENGE_CONDITION_FAST_DIE");
    }

    public override ChallengeResult ReportAction(ChallengeAction action, int data)
    {
        if (action == ChallengeAction.clearLevel)
        {
            value++;
        }
        // Every action reaches this check, so once the goal is met any report returns completed.
        // ReportAction itself never returns failed.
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
        PlayState.GetInstance().FastDie();
    }

    public override ChallengeIconID GetIconID()
    {
        return ChallengeIconID.levels;
    }
}
