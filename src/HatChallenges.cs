/// <summary>
/// Holds one shared, lazily created set of hat challenges. The list, and each challenge's localized
/// description, is built the first time GetInstance runs, and completion state lives in these
/// instances.
/// </summary>
public class HatChallenges
{
	static HatChallenges instance;

	/// <summary>
	/// Slot 0 is null, so any code walking or indexing this array must skip it; the other 19
	/// entries get their goals here.
	/// </summary>
	public HatChallengeBase[] all = new HatChallengeBase[]  
	{
		null, 
		new CharacterChallengePlayEndlessMode(5), 
		new HatChallengeCompleteChallenge(1), 
		new HatChallengeCompleteChallenge(5), 
		new HatChallengeComeTomorrow(), 
		new HatChallengeSkins(3),
		new HatChallengePlayChallenge(100),
		new HatChallengeScore(20), 
		new HatChallengeCome3Days(), 
		new HatChallengePlayChallenge(10), 
		new HatChallengeCompleteChallenge(20), 
		new HatChallengeScore(30), 
		new HatChallengeUpgrades(3),
		new CharacterChallengePlayEndlessMode(70),
		new HatChallengeCompleteChallenge(30),
		new HatChallengeUpgrades(9),
		new HatChallengeSkins(10),
		new HatChallengeCome7Days(),
		new HatChallengeScore(100),
		new HatChallengeCompleteChallenge(64),
	};

	public HatChallenges ()
	{
		
	}

	public static HatChallenges GetInstance () {
		if (instance == null) {
			instance = new HatChallenges();
		}
		return instance;
	}
}
