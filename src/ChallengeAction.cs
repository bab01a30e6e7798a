/// <summary>
/// What PlayState reports to the running challenge; data carries a count where one is needed.
/// </summary>
public enum ChallengeAction
{
    scorePointsAimedAndShot,
    collectStar,
    scareBird,
    scareFrog,
    shootDuck,
    destructBottle,
    injureHangman,
    clearLevel,
    winLevelStartNext,
    outOfArrows,
    timeIsOver
}
