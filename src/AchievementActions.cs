/// <summary>
/// Two achievement actions: reporting a score and unlocking a character.
/// </summary>
public enum AchievementActions
{
    REPORT_SCORE,
    UNLOCK_CHARACTER
}
