/*
 * Counts aimed shots worth exactly 2 points and completes once that count reaches the goal. OnRun
 * asks the play state for two special levels marked doubleSaves.
 */
using UnityEngine;

public class ChallengeDoubleSaves : ChallengeBase
{
    int goal;
    int value;

    public ChallengeDoubleSaves(int goal)
    {
        this.goal = goal;
        this.descriptionText = DNStringManager.GetInstance().GetString("CHALLENGE_DOUBLE_SAVES").Replace("%", goal.ToString());
    }

    public override ChallengeResult ReportAction(ChallengeAction action, int data)
    {
        if (action == ChallengeAction.scorePointsAimedAndShot)
        {
            // Only a reported value of exactly 2 counts. Shots reported as 1 or 3 add nothing, and
            // the goal counts shots, not points.
            if (data == 2)
            {
                value++;
            }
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
        return ChallengeIconID.doubleSaves;
    }

    public override void OnRun()
    {
        PlayState.GetInstance().NeedSpecialLevels(2, (lvl)=>lvl.doubleSaves);
    }
}
