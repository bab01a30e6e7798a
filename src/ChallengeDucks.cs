/*
 * Counts shot ducks toward the goal, and OnRun asks for two special levels that have ducks. The
 * goal replaces the % in the description.
 */
using UnityEngine;

public class ChallengeDucks : ChallengeBase
{
    int goal;
    int value;

    public ChallengeDucks(int goal)
    {
        this.goal = goal;
        this.descriptionText = DNStringManager.GetInstance().GetString("CHALLENGE_DUCKS").Replace("%", goal.ToString());
    }

    public override ChallengeResult ReportAction(ChallengeAction action, int data)
    {
        if (action == ChallengeAction.shootDuck)
        {
            value++;
        }
        // Checked on every report, so once the goal is reached any later action also returns
        // completed.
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
        return ChallengeIconID.ducks;
    }

    public override void OnRun()
    {
        PlayState.GetInstance().NeedSpecialLevels(2, (lvl)=>lvl.hasDucks);
    }
}
