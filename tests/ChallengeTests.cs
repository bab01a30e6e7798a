/*
 * Plays challenge mode through GameRun: the challenge grid opened from the menu, challenges won by
 * aimed shots, arrow and time limits, the results and progress that each challenge kind reports
 * for each action, lock and next-uncompleted rules, coin rewards, and duck levels. The helpers at
 * the bottom open the grid after saving one endless run, and open a challenge directly by pushing
 * the transition state. They also find grid buttons by their label and aim an arrow with the
 * projectile formula. Most tests build a new GameRun, so save data and singletons start fresh.
 * Play reuses the run it is given, so several challenges can share one save.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using A = ChallengeAction;

public class ChallengeTests
{
	[Fact]
	public void ChallengeFromTheGridPlayedByShotsIsMarkedCompleted ()
	{
		var game = Grid ();
		// The grid counts completed challenges out of all of them, and a new save has none.
		Assert.True (game.Shows ("0 / 64"));
		// Buttons are found by their label, so label 1 opens the description titled "Challenge 1".
		TapChallenge (game, 1);
		Assert.True (game.Shows ("Challenge 1") && game.Shows ("Collect 6 stars"));
		game.TapButton ("buttonPlay");
		game.Wait (1F);
		var status = PlayState.GetInstance ().challengeStatus;
		// Each pass shoots the first star that still has a Collider2D. With no such star it aims
		// at a rope instead, and ShootAt only waits if neither exists. The loop gives up after 40
		// passes, which lets the assertion below report the failure.
		for (int i = 0; i < 40 && status.text != "6/6"; i++) {
			var star = Object.FindObjectsOfType<CoinController> ().FirstOrDefault (c => c.GetComponent<Collider2D> ());
			ShootAt (game, star ? star.transform.position : RopeToCut ());
		}
		Assert.True (game.Shows ("Challenge completed!"));
		// 3.5 s covers the completion banner and the return through the menu to the grid.
		game.Wait (3.5F);
		// The first completion wins a hat; its screen comes instead of the next description.
		Assert.Equal (new[] { "playstate", "mainmenustate", "selectchallengestate", "unlocknewhatstate" }, game.Screens ());
		// The counter now includes the won challenge, and only its button gets the completed icon.
		Assert.True (game.Shows ("1 / 64"));
		Assert.True (Button (1).completedIcon.activeSelf);
		Assert.False (Button (2).completedIcon.activeSelf);
	}

	[Fact]
	public void GridSwipesPagesWithItsDotsKeepsLockedShutClosesAndGoesBack ()
	{
		var game = Grid ();
		var grid = game.Top<SelectChallengeState> ();
		var dots = grid.statusPoints.GetComponentsInChildren<SpriteRenderer> ();
		// There is one dot for each page of the grid.
		Assert.Equal (4, dots.Length);
		Assert.True (Button (2).lockIcon.activeSelf && !Button (1).lockIcon.activeSelf);
		// A locked button ignores the tap, so the grid stays on top.
		TapChallenge (game, 2);
		Assert.Equal ("selectchallengestate", game.Screens ().Last ());
		TapChallenge (game, 1);
		game.TapButton ("buttonClose");
		game.Wait (1F);
		Assert.Equal ("selectchallengestate", game.Screens ().Last ());
		// A 600-unit drag to the left moves the button layer one page, to x = -1000, and the
		// second dot becomes fully opaque.
		game.Drag (300F, -300F, -300F, -300F);
		game.Wait (1F);
		Assert.Equal (-1000F, grid.buttonsLayer.localPosition.x, 1);
		Assert.True (dots [1].color.a == 1F && dots [0].color.a < 1F);
		// The reverse drag returns the layer to x = 0.
		game.Drag (-300F, -300F, 300F, -300F);
		game.Wait (1F);
		Assert.Equal (0F, grid.buttonsLayer.localPosition.x, 1);
		game.TapButton ("buttonBack");
		game.Wait (1F);
		Assert.Equal (new[] { "playstate", "mainmenustate" }, game.Screens ());
	}

	[Fact]
	public void ArrowsLimitedCountsSavesFromAddScoreCompletesAtGoalAndFailsOutOfArrows ()
	{
		var game = Play (new GameRun (), 3);
		var play = PlayState.GetInstance ();
		// The arrow counter starts at 7, and the goal is 5 points.
		Assert.Equal ("7", play.arrowsLimitText.text);
		play.AddScore (2);
		Assert.Equal ("2/5", play.challengeStatus.text);
		play.AddScore (3);
		// Two frames let the completion banner appear. The completion is also saved in GameData.
		game.Frames (2);
		Assert.True (game.Shows ("Challenge completed!") && GameData.GetInstance ().IsChallengeCompleted (3));
		game.Wait (3.5F);

		// The same challenge is replayed in the same save, so the new play state is fetched again.
		Play (game, 3);
		play = PlayState.GetInstance ();
		play.AddScore (4);
		// Seven drags to the right fire the seven arrows. The 0.3 s pauses let each shot leave the
		// bow.
		for (int i = 0; i < 7; i++) {
			game.Drag (0F, 0F, 300F, 0F);
			game.Wait (0.3F);
		}
		Assert.Equal ("0", play.arrowsLimitText.text);
		// Failure shows shortly after the last arrow, while the score is still 4 of 5.
		game.Wait (0.5F);
		Assert.True (game.Shows ("Challenge failed"));
		// With no arrows left, another drag changes neither the counter nor the progress.
		game.Drag (0F, 0F, 300F, 0F);
		Assert.Equal ("0", play.arrowsLimitText.text);
		Assert.Equal ("4/5", play.challengeStatus.text);
		game.Wait (3F);
		// A failed run returns to the description of the same challenge.
		Assert.Equal ("challengedescriptionstate", game.Screens ().Last ());
		Assert.True (game.Shows ("Challenge 4"));
	}

	[Fact]
	public void TimeLimitRunsItsClockAndFailsTheRun ()
	{
		var game = Play (new GameRun (), 11);
		var play = PlayState.GetInstance ();
		// The clock starts at 12 seconds and counts down in real time: after 5 s it reads 0:07.
		Assert.Equal ("0:12", play.timeLimitText.text);
		game.Wait (5F);
		Assert.Equal ("0:07", play.timeLimitText.text);
		// After 13 s in total the limit has passed. The run fails at 0/5 and is not saved as
		// completed.
		game.Wait (8F);
		Assert.True (game.Shows ("Challenge failed") && game.Shows ("0/5"));
		game.Wait (3F);
		Assert.True (game.Shows ("Challenge 12"));
		Assert.False (GameData.GetInstance ().IsChallengeCompleted (11));
	}

	[Fact]
	public void EveryKindMovesOnItsActionFailsOnItsConditionAndShowsProgress ()
	{
		var game = new GameRun ();
		// kind, the action that moves it (data), one that must not, the one that fails it
		var kinds = new (ChallengeBase c, A move, int data, A other, A? fail)[] {
			(new ChallengeCollectStars (2), A.collectStar, 0, A.scareBird, null),
			(new ChallengeStars (2), A.collectStar, 0, A.injureHangman, null),
			(new ChallengeStarsNoInjure (2), A.collectStar, 0, A.scareFrog, A.injureHangman),
			(new ChallengeBirds (2), A.scareBird, 0, A.scareFrog, null),
			(new ChallengeDucks (2), A.shootDuck, 0, A.scareBird, null),
			(new ChallengeFrogs (2), A.scareFrog, 0, A.shootDuck, null),
			(new ChallengeBottles (2), A.destructBottle, 0, A.collectStar, null),
			(new ChallengeDoubleSaves (2), A.scorePointsAimedAndShot, 2, A.scorePointsAimedAndShot, null),
			(new ChallengeTrippleSaves (2), A.scorePointsAimedAndShot, 3, A.scorePointsAimedAndShot, null),
			(new ChallengeQuatroSaves (2), A.scorePointsAimedAndShot, 4, A.scorePointsAimedAndShot, null),
			(new ChallengeScore (2), A.scorePointsAimedAndShot, 1, A.clearLevel, null),
			(new ChallengeScoreNoInjure (2), A.scorePointsAimedAndShot, 1, A.injureHangman, null),
			(new ChallengeScoreArrowsLimited (2, 9), A.scorePointsAimedAndShot, 1, A.clearLevel, A.outOfArrows),
			(new ChallengeScoreLimitedTime (2, 9), A.scorePointsAimedAndShot, 1, A.clearLevel, A.timeIsOver),
			(new ChallengeLevelsFastDie (2), A.clearLevel, 0, A.winLevelStartNext, null),
			(new ChallengeLevelsImmortalLimitedTime (2, 9), A.clearLevel, 0, A.scorePointsAimedAndShot, A.timeIsOver),
			(new ChallengeLevelsAllStars (2), A.winLevelStartNext, 0, A.clearLevel, null),
		};
		// Every kind is built with a goal of 2, and the limited kinds also get 9. The tuple's data
		// is passed as the second argument of ReportAction.
		foreach (var (c, move, data, other, fail) in kinds) {
			var kind = c.GetType ().Name;
			// The description must mention the goal of 2 and must contain no "%".
			Assert.True (c.GetDescription ().Contains ("2") && !c.GetDescription ().Contains ("%"), kind);
			Assert.Equal ("0/2", c.GetProgressString ());
			// The other action gets data + 1, so that the save kinds see a different count. For
			// example, double saves are given 3 saves, which must not count.
			Assert.Equal (ChallengeResult.none, c.ReportAction (other, data + 1));
			Assert.Equal (ChallengeResult.none, c.ReportAction (move, data));
			Assert.True ("1/2" == c.GetProgressString (), kind);
			// A failing action returns failed but does not reset this object, so the next move
			// still completes it.
			if (fail != null)
				Assert.Equal (ChallengeResult.failed, c.ReportAction (fail.Value, 0));
			Assert.Equal (ChallengeResult.completed, c.ReportAction (move, data));
			Assert.Equal ("2/2", c.GetProgressString ());
		}
		// A level left with its stars fails the all-stars rule.
		Play (game, 9);
		// Index 9 opens a level that still has stars, so leaving it fails the all-stars rule.
		Assert.Equal (ChallengeResult.failed, new ChallengeLevelsAllStars (2).ReportAction (A.winLevelStartNext, 0));
		// It is reported 0.1 s before the next level scrolls in, so until then a star still counts.
		foreach (var rope in Object.FindObjectsOfType<BoxCollider2D> ().Where (c => c.gameObject.tag == "rope").ToList ())
			PlayState.GetInstance ().KillRope (rope.gameObject, 1);
		// 2.2 s after every rope is cut is still before the report, and 0.5 s more is past it.
		game.Wait (2.2F);
		Assert.False (game.Shows ("Challenge failed"));
		game.Wait (0.5F);
		Assert.True (game.Shows ("Challenge failed"));

		// Under fast die every character starts with 70% of its health.
		Play (new GameRun (), 6);
		// health is private, so it is read by reflection.
		var health = typeof(HangmanController).GetField ("health", BindingFlags.Instance | BindingFlags.NonPublic);
		// The range is below 0.7 because health drains during Play's one-second wait.
		Assert.All (PlayState.GetInstance ().GetComponentsInChildren<HangmanController> (), h => Assert.InRange ((float)health.GetValue (h), 0.6F, 0.7F));
	}

	[Fact]
	public void LockAndNextUncompletedFollowTheCompletedAndUnlocked ()
	{
		new GameRun ();
		var data = GameData.GetInstance ();
		// In a new save only challenge 0 is open.
		Assert.False (data.IsChallengeLocked (0));
		Assert.True (data.IsChallengeLocked (1));
		Assert.Equal (0, data.GetNextUncompletedChallengeNumber (0));
		// Completing 4 opens 3 and 5 but not 6.
		data.CompleteChallenge (0);
		data.CompleteChallenge (4);
		Assert.False (data.IsChallengeLocked (3) || data.IsChallengeLocked (5));
		Assert.True (data.IsChallengeLocked (6));
		data.UnlockChallenge (9);
		Assert.False (data.IsChallengeLocked (9));
		// The search starts at the given index and skips completed and locked challenges. From 0,
		// challenge 0 is done, so the result is 1. From 6, challenges 6 to 8 are locked, so the
		// result is 9. From 10 nothing qualifies, so the result is -1.
		Assert.Equal (1, data.GetNextUncompletedChallengeNumber (0));
		Assert.Equal (5, data.GetNextUncompletedChallengeNumber (4));
		Assert.Equal (9, data.GetNextUncompletedChallengeNumber (6));
		Assert.Equal (-1, data.GetNextUncompletedChallengeNumber (10));
	}

	[Fact]
	public void CompletionPaysCoinsByItsSixteenOnlyTheFirstTime ()
	{
		var game = new GameRun ();
		// score challenges from each sixteen, then the first again
		foreach (var (number, coins) in new[] { (14, 20), (19, 25), (32, 30), (62, 35), (14, 0) }) {
			// All entries play in one save, so the second play of 14 is a replay.
			Play (game, number);
			int before = GameData.GetInstance ().GetCoins ();
			// A score of 50 reaches the goal of each of these score challenges.
			PlayState.GetInstance ().AddScore (50);
			// The reward depends on which block of sixteen the index falls in: 14 pays 20, 19 pays
			// 25, 32 pays 30 and 62 pays 35. A replay of 14 pays nothing.
			Assert.Equal (coins, GameData.GetInstance ().GetCoins () - before);
			game.Frames (20);
			// The "+coins" text appears only when something was paid.
			Assert.Equal (coins > 0, game.Shows ("+" + coins));
			game.Wait (3.5F);
			// The first completion in a save opens the hat screen instead of the next description,
			// so only that case is skipped.
			if (coins != 20)
				Assert.True (game.Shows ("Challenge " + (number + 2)), "next after " + number);
		}
	}

	[Fact]
	public void DucksChallengeDrawsDuckLevelsEverySecondRoundAndCountsHitDucks ()
	{
		var game = Play (new GameRun (), 4);
		var play = PlayState.GetInstance ();
		// Ropes are cut to move through levels, for at most 12 shots, until a duck appears.
		for (int i = 0; i < 12 && !Object.FindObjectOfType<DuckController> (); i++)
			ShootAt (game, RopeToCut ());
		ShootAt (game, Object.FindObjectOfType<DuckController> ().transform.position);
		game.Wait (0.8F);
		Assert.Equal ("1/2", play.challengeStatus.text);

		var round = typeof(PlayState).GetField ("round", BindingFlags.Instance | BindingFlags.NonPublic);
		var draw = typeof(PlayState).GetMethod ("GetNextLevel", BindingFlags.Instance | BindingFlags.NonPublic);
		// Every odd round from 1 to 11 must draw a level with ducks.
		for (int r = 1; r < 12; r += 2) {
			round.SetValue (play, r);
			Assert.True (((Level)draw.Invoke (play, null)).hasDucks, "round " + r);
		}
	}

	// The grid from the menu's button, which shows once a run was played.
	static GameRun Grid ()
	{
		var game = new GameRun ();
		GameData.GetInstance ().OnEndEndlessGame (3, 1);
		// A second GameRun on the same folder restarts the game from the saved run.
		game = new GameRun (game.SaveFolder);
		game.TapButton ("buttonAchievements");
		game.Wait (1F);
		return game;
	}

	// Opens a challenge (numbered from 0) as the description's Play does.
	static GameRun Play (GameRun game, int number)
	{
		// This skips the grid and the description. The one-second wait lets the play state take
		// over.
		DNStateManager.GetInstance ().PushState<ChallengeToPlayStateTransitionState> ().SetData (number);
		game.Wait (1F);
		return game;
	}

	static DNButtonChallenge Button (int n)
	{
		// First throws if no button has that label.
		return Object.FindObjectsOfType<DNButtonChallenge> ().First (b => b.text.text == n.ToString ());
	}

	static void TapChallenge (GameRun game, int n)
	{
		var pos = Button (n).GetComponent<SpriteRenderer> ().bounds.center;
		game.Tap (pos.x, pos.y);
		// The wait lets the description open before the next check.
		game.Wait (0.5F);
	}

	// A rope segment high on a hangman not yet saved, so the arc passes above the body.
	static Vector3? RopeToCut ()
	{
		var ropes = Object.FindObjectsOfType<BoxCollider2D> ().Where (c => c.gameObject.tag == "rope").Select (c => c.gameObject).ToList ();
		// This picks the first character not yet saved that owns any of the rope segments.
		var hangman = Object.FindObjectsOfType<HangmanController> ().FirstOrDefault (h => !h.IsSaved () && ropes.Any (h.IsItYourRopeSegment));
		// The third-highest segment is chosen. ElementAt throws if the rope has fewer than three
		// segments. The result is null when no such character exists.
		return hangman ? ropes.Where (hangman.IsItYourRopeSegment).OrderByDescending (r => r.transform.position.y).ElementAt (2).transform.position : null;
	}

	// Drags back so the full-power arrow's low arc from the bow passes through the target
	// (nothing to shoot: waits), then waits for the arrow.
	static void ShootAt (GameRun game, Vector3? aim)
	{
		// The wait lets the previous arrow finish before the next shot.
		game.Wait (0.8F);
		if (aim == null)
			return;
		var target = aim.Value;
		var bow = Object.FindObjectOfType<BowController> ().transform.localPosition;
		// g is the downward gravity, v the assumed full-power launch speed, x the horizontal
		// distance and y the height of the target above the bow.
		float g = -Physics2D.gravity.y, v = 1800F, x = Mathf.Abs (target.x - bow.x), y = target.y - bow.y;
		// The formula is tanθ = (v² − √(v⁴ − g(gx² + 2yv²))) / (gx). Taking the minus root gives
		// the flatter of the two arcs that reach the target.
		float angle = Mathf.Atan2 (v * v - Mathf.Sqrt (v * v * v * v - g * (g * x * x + 2F * y * v * v)), g * x);
		// The drag is pulled 300 units away from the target's side and below, so the release fires
		// toward the target at that angle.
		game.Drag (0F, 0F, -Mathf.Cos (angle) * Mathf.Sign (target.x - bow.x) * 300F, -Mathf.Sin (angle) * 300F);
	}
}
