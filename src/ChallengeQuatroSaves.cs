/*
 * Counts aimed shots worth exactly 4 points and completes once that count reaches the goal. OnRun
 * asks the play state for four special levels marked quatroSaves.
 */
using UnityEngine;

public class ChallengeQuatroSaves : ChallengeBase
{
    int goal;
    int value;

    public ChallengeQuatroSaves(int goal)
    {
        this.goal = goal;
        this.descriptionText = DNStringManager.GetInstance().GetString("CHALLENGE_QUATRO_SAVES").Replace("%", goal.ToString());
    }

    public override ChallengeResult ReportAction(ChallengeAction action, int data)
    {
        if (action == ChallengeAction.scorePointsAimedAndShot)
        {
            // Only a reported value of exactly 4 counts, and the goal counts such shots, not
            // points.
            if (data == 4)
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
        return ChallengeIconID.quatroSaves;
    }

    public override void OnRun()
    {
        PlayState.GetInstance().NeedSpecialLevels(4, (lvl) => lvl.quatroSaves);
    }
}
