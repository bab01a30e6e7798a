/*
 * Counts levels won with every star collected toward the goal. The description joins the
 * level-count text with the all-stars condition, and OnRun asks for one special level that has
 * stars.
 */
using UnityEngine;

public class ChallengeLevelsAllStars : ChallengeBase
{
    int goal;
    int value;

    public ChallengeLevelsAllStars(int goal)
    {
        this.goal = goal;
        this.descriptionText = DNStringManager.GetInstance().GetString("CHALLENGE_LEVELS").Replace("%", goal.ToString()) + "\n" + DNStringManager.GetInstance().GetString("CHALLENGE_CONDITION_ALL_STARS");
    }

    public override ChallengeResult ReportAction(ChallengeAction action, int data)
    {
        // Each winLevelStartNext counts only if all stars were collected; otherwise the challenge
        // returns failed at once. That holds even after an earlier report had already returned
        // completed.
        if (action == ChallengeAction.winLevelStartNext)
        {
            if (PlayState.GetInstance().IsAllStarsCollected())
            {
                value++;
            }
            else
            {
                return ChallengeResult.failed;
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
        return ChallengeIconID.levels;
    }

    public override void OnRun()
    {
        PlayState.GetInstance().NeedSpecialLevels(1, (lvl)=>lvl.hasStars);
    }
}
