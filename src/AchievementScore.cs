/// <summary>
/// Completes once a REPORT_SCORE action carries a score at or above the threshold; with threshold
/// 30, a score of 30 or 45 completes it and 29 does not.
/// </summary>
class AchievementScore : AchievementBase
{
    private int score;

    public AchievementScore(string name, int score)
    {
        this.score = score;
        this.name = name;
    }

    public override void ReportAchievementAction(AchievementActions action_name, int data = 0)
    {
        if (action_name == AchievementActions.REPORT_SCORE && data >= score)
        {
            Complete();
        }
    }
}
