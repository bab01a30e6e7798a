/*
 * Counts collected stars toward the goal, and OnRun asks for one special level that has stars. The
 * goal replaces the % in the description.
 */
using UnityEngine;

public class ChallengeCollectStars : ChallengeBase
{
    int goal;
    int value;

    public ChallengeCollectStars(int goal)
    {
        this.goal = goal;
        this.descriptionText = DNStringManager.GetInstance().GetString("CHALLENGE_STARS").Replace("%", goal.ToString());
    }

    public override ChallengeResult ReportAction(ChallengeAction action, int data)
    {
        if (action == ChallengeAction.collectStar)
        {
            value++;
        }
        // Checked on every report, so reaching the goal makes every later call return completed.
        // For example, goal 3 completes on the third collectStar.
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
        return ChallengeIconID.stars;
    }

    public override void OnRun()
    {
        PlayState.GetInstance().NeedSpecialLevels(1, (lvl)=>lvl.hasStars);
    }
}
