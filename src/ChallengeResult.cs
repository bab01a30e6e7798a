/// <summary>
/// Three challenge outcomes: none, completed or failed.
/// </summary>
public enum ChallengeResult
{
    none,
    completed,
    failed
}
