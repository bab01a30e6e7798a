/// <summary>
/// Completes when an UNLOCK_CHARACTER action reports a count at or above the required one; with
/// count 3, data 3 or 4 completes it and 2 does not.
/// </summary>
public class AchievementUnlockCharacter : AchievementBase
{
    private int count;

    public AchievementUnlockCharacter(string name, int count)
    {
        this.count = count;
        this.name = name;
    }

    public override void ReportAchievementAction(AchievementActions action_name, int data = 0)
    {
        if (action_name == AchievementActions.UNLOCK_CHARACTER && data >= count)
        {
            Complete();
        }
    }
}
