/// <summary>
/// Nine action kinds numbered from zero in order; playDay is 8.
/// </summary>
public enum HatChallengeAction
{
	startRound,
	score,
	endGameInEndlessMode,
	endGameInChallengeMode,
	completeChallenge,
	buyUpgrade,
	unlockSkin,
	resurrect,
	playDay
}
