/// <summary>
/// Names ten challenge icon kinds, from stars and score to ducks and frogs.
/// </summary>
public enum ChallengeIconID
{
    stars,
    score,
    levels,
    birds,
    bottles,
    doubleSaves,
    trippleSaves,
    quatroSaves,
    ducks,
    frogs
}
