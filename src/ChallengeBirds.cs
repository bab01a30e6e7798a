/*
 * Counts scared birds toward the goal. The description fills the % in the localized text with the
 * goal, and OnRun asks the play state for one special level that has birds.
 */
using UnityEngine;

public class ChallengeBirds : ChallengeBase
{
    int goal;
    int value;

    public ChallengeBirds(int goal)
    {
        this.goal = goal;
        this.descriptionText = DNStringManager.GetInstance().GetString("CHALLENGE_BIRDS").Replace("%", goal.ToString());
    }

    public override ChallengeResult ReportAction(ChallengeAction action, int data)
    {
        if (action == ChallengeAction.scareBird)
        {
            value++;
        }
        // This check runs for every action, so once the goal is reached every later report returns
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
        return ChallengeIconID.birds;
    }

    public override void OnRun()
    {
        PlayState.GetInstance().NeedSpecialLevels(1, (lvl)=>lvl.hasBirds);
    }
}
