/*
 * Counts cleared levels toward the goal under two conditions that OnRun sets on the play state:
 * immortal hangmen and a time limit of the given length. The description joins three localized
 * lines, filling the goal and the time into their % marks.
 */
using UnityEngine;

public class ChallengeLevelsImmortalLimitedTime : ChallengeBase
{
    int goal;
    int value;
    int time;

    public ChallengeLevelsImmortalLimitedTime(int goal, int time)
    {
        this.goal = goal;
        this.time = time;
        this.descriptionText = DNStringManager.GetInstance().GetString("CHALLENGE_LEVELS").Replace("%", goal.ToString()) + "\n" 
            + DNStringManager.GetInstance().GetString("CHALLENGE_CONDITION_IMMORTAL") + "\n" 
            + DNStringManager.GetInstance().GetString("CHALLENGE_CONDITION_LIMITED_TIME").Replace("%", time.ToString());
    }

    public override ChallengeResult ReportAction(ChallengeAction action, int data)
    {
        // timeIsOver is checked before counting, so it wins over a finished count. With goal 3 and
        // three levels already cleared, a timeIsOver report still returns failed.
        if (action == ChallengeAction.timeIsOver)
        {
            return ChallengeResult.failed;
        }
        if (action == ChallengeAction.clearLevel)
        {
            value++;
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
        PlayState.GetInstance().ImmortalHangmans();
        PlayState.GetInstance().LimitTime(time);
    }

    public override ChallengeIconID GetIconID()
    {
        return ChallengeIconID.levels;
    }
}
