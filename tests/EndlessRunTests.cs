// The endless run: shots, saves, scrolls, the lose, pause, tutorial and gift screens, and the rules under them.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EndlessRunTests
{
	/// <summary>
	/// Downward acceleration assumed by the lob and two-rope formulas, in the same units as Screen
	/// positions.
	/// </summary>
	const float G = 833.85F;

	// Taps the menu, and past the tutorial overlay when it shows.
	static GameRun Run (GameRun game = null)
	{
		game = game ?? new GameRun ();
		game.Tap (0F, 0F);
		if (game.Top<TutorialAnimationState> () != null) {
			// The overlay takes the continue tap only after about seven seconds. The first-run
			// test shows that an earlier tap leaves it up.
			game.Wait (7.2F);
			game.TapButton ("continueButton");
		}
		game.Wait (1F);
		return game;
	}

	static Vector2 Bow ()
	{
		return UnityEngine.Object.FindObjectOfType<BowController> ().transform.position;
	}

	static Camera ObjectsCamera ()
	{
		return GameObject.FindGameObjectWithTag ("objects_camera").GetComponent<Camera> ();
	}

	// Live rope segments of a character, bottom to top.
	static Transform[] Rope (HangmanController man)
	{
		// The array is sorted by height from the bottom, so Length / 2 is the middle segment and
		// [5] is the sixth from the bottom.
		return man.GetComponentsInChildren<Transform> ().Where (t => t.name.StartsWith ("rope_segment")).OrderBy (t => t.position.y).ToArray ();
	}

	static Vector2 Screen (Vector3 world)
	{
		// Positions relative to the objects camera, which is the frame the shot math works in.
		return world - ObjectsCamera ().transform.position;
	}

	// The launch velocity of a lob to the target, halfway between the line to it and straight up.
	static Vector2 Lob (Vector2 to)
	{
		var d = to - Screen (Bow ());
		// The launch angle is halfway between the line of sight and 90°, so a target level with
		// the bow gets 45°.
		float angle = (Mathf.Atan2 (d.y, Mathf.Abs (d.x)) + Mathf.PI / 2F) / 2F;
		// Solving y = x·tanθ − Gx²/(2vx²) for vx gives this. For d = (400, 0) at 45°, vx =
		// √(833.85·160000/800) ≈ 408.
		float vx = Mathf.Sqrt (G * d.x * d.x / (2F * (Mathf.Abs (d.x) * Mathf.Tan (angle) - d.y)));
		// vy is vx·tanθ. The sign of d.x restores the direction.
		return new Vector2 (Mathf.Sign (d.x) * vx, vx * Mathf.Tan (angle));
	}

	// Presses away from the bow and pulls back so the release fires at this velocity.
	static void Shoot (GameRun game, Vector2 velocity)
	{
		// Searches in 0.25 steps, starting at 51, for the pull length whose power 10 +
		// d/7·(d/60)^0.4 reaches speed/30. For example, d = 60 gives about 18.6, which is a speed
		// of about 557.
		float power = velocity.magnitude / 30F, d = 51F;
		while (10F + d / 7F * Mathf.Pow (d / 60F, 0.4F) < power)
			d += 0.25F;
		var press = new Vector2 (0F, 200F);
		// The release point is behind the press, opposite the wanted velocity, so the pull-back
		// fires forward.
		var release = press - velocity.normalized * d;
		game.Drag (press.x, press.y, release.x, release.y);
	}

	static HangmanController[] Hanging ()
	{
		return UnityEngine.Object.FindObjectsOfType<HangmanController> ().Where (h => !h.IsSaved () && h.IsAlive ()).ToArray ();
	}

	static void SaveAll (GameRun game)
	{
		// Gives up after six shots, when no one is left hanging, or once the play state is no
		// longer on top, as when the lose screen opens.
		for (int shots = 0; shots < 6 && Hanging ().Length > 0 && game.Top<PlayState> () != null; shots++) {
			var rope = Rope (Hanging () [0]);
			Shoot (game, Lob (Screen (rope [rope.Length / 2].position)));
			game.Wait (1F);
		}
	}

	static float Health (HangmanController man)
	{
		return (float)typeof(HangmanController).GetField ("health", BindingFlags.Instance | BindingFlags.NonPublic).GetValue (man);
	}

	static SpriteRenderer Sprite (string name)
	{
		// Single throws unless exactly one renderer has that name.
		return UnityEngine.Object.FindObjectsOfType<SpriteRenderer> ().Single (s => s.name == name);
	}

	static LoseState WaitForLose (GameRun game)
	{
		// Waits up to 60 s, then one more second for the lose screen to settle.
		for (int i = 0; i < 60 && game.Top<LoseState> () == null; i++)
			game.Wait (1F);
		game.Wait (1F);
		return game.Top<LoseState> ();
	}

	[Fact]
	public void MenuTapStartsARunWhereADragShotSavesAndTheNextLevelScrollsIn ()
	{
		var game = Run ();
		Assert.Equal (new[] { "playstate" }, game.Screens ());
		// The first level holds exactly one character.
		var man = Hanging ().Single ();
		var rope = Rope (man);
		Shoot (game, Lob (Screen (rope [rope.Length / 2].position)));
		game.Wait (1.2F);
		Assert.True (man.IsSaved ());
		// One save scores 1 and shows "+1".
		Assert.True (game.Shows ("+1"));
		Assert.Equal ("1", game.Top<PlayState> ().scoreText.text);
		var camera = ObjectsCamera ().transform.position;
		// After 5 s the camera has moved to a new level. It has its own characters, and the saved
		// one has been removed.
		game.Wait (5F);
		Assert.NotEqual (camera, ObjectsCamera ().transform.position);
		Assert.NotEmpty (Hanging ());
		Assert.DoesNotContain (man, UnityEngine.Object.FindObjectsOfType<HangmanController> ());
	}

	[Fact]
	public void CharacterLeftToDieBringsTheLoseScreenWithScoreAndBestAndRestartGoesToTheMenu ()
	{
		var game = Run ();
		// Only the first character is saved. Leaving the next ones to die brings the lose screen
		// with a score of 1.
		SaveAll (game);
		var lose = WaitForLose (game);
		Assert.Equal (new[] { "playstate", "losestate" }, game.Screens ());
		Assert.Equal ("1", lose.scoreLabel.text);
		Assert.True (game.Shows ("Best: 1"));
		game.TapButton ("buttonRestart");
		game.Wait (1F);
		Assert.Equal (new[] { "playstate", "mainmenustate" }, game.Screens ());
		Assert.True (game.Shows ("TAP TO START"));
	}

	[Fact]
	public void PauseButtonAndLostFocusOpenPauseWhereContinueResumesAndExitGoesToTheMenu ()
	{
		var game = Run ();
		SaveAll (game);
		// 4.5 s lets the next level scroll in, so a character is hanging and draining health.
		game.Wait (4.5F);
		game.TapButton ("buttonPause");
		Assert.Equal (new[] { "playstate", "pausestate" }, game.Screens ());
		var man = Hanging ().First ();
		var health = Health (man);
		game.Wait (2F);
		// Health does not drain while paused, and it drains again after continue.
		Assert.Equal (health, Health (man));
		game.TapButton ("continueButton");
		game.Wait (1F);
		Assert.Equal (new[] { "playstate" }, game.Screens ());
		Assert.True (Health (man) < health);

		// Losing focus and then regaining it opens the pause screen.
		Player.SetFocus (false);
		game.Frames (1);
		Player.SetFocus (true);
		game.Frames (2);
		Assert.Equal (new[] { "playstate", "pausestate" }, game.Screens ());
		game.Wait (1F);
		game.TapButton ("exitButton");
		game.Wait (2F);
		Assert.Equal (new[] { "playstate", "mainmenustate" }, game.Screens ());
		Assert.True (game.Shows ("TAP TO START"));
	}

	[Fact]
	public void FirstRunShowsTheTutorialLiveAfterSevenSecondsAndTheHandHintForAPressNearTheBow ()
	{
		var game = new GameRun ();
		game.Tap (0F, 0F);
		// A continue tap at 3 s leaves the overlay up. The tap after about 7.5 s closes it.
		game.Wait (3F);
		game.TapButton ("continueButton");
		game.Wait (1F);
		Assert.Equal (new[] { "playstate", "tutorialanimationstate" }, game.Screens ());
		game.Wait (3.5F);
		game.TapButton ("continueButton");
		game.Wait (1F);
		Assert.Equal (new[] { "playstate" }, game.Screens ());

		var hand = Sprite ("hand_tutorial");
		var circle = Sprite ("circle");
		Assert.True (hand.enabled);
		// Only RGB is compared, so the fade of the circle's alpha does not matter.
		Assert.Equal (Color.white, circle.color with { a = 1F });
		var bow = Screen (Bow ());
		// A press within 60 units of the bow fires nothing, leaves the hint shown and changes the
		// circle's colour.
		game.Drag (bow.x + 60F, bow.y + 60F, bow.x - 200F, bow.y - 200F);
		Assert.Empty (UnityEngine.Object.FindObjectsOfType<ArrowController> ());
		Assert.True (hand.enabled);
		Assert.Equal (Utils.ToUnityColor (0xff673f), circle.color with { a = 1F });
		// A drag that starts away from the bow fires one arrow and hides the hint.
		game.Drag (0F, 200F, 200F, 0F);
		Assert.Single (UnityEngine.Object.FindObjectsOfType<ArrowController> ());
		Assert.False (hand.enabled);
		// The hint comes back when the bow stays idle after a shot.
		game.Wait (1.5F);
		Assert.True (hand.enabled);
	}

	[Fact]
	public void GiftLineOpensTheGiftScreenThatAddsAndSavesCoinsAndBackReturnsToTheLoseScreen ()
	{
		var game = Run ();
		SaveAll (game);
		WaitForLose (game);
		Assert.Null (UnityEngine.Object.FindObjectOfType<LineGift> ());
		game.TapButton ("buttonRestart");
		game.Wait (1F);
		// A new user's first gift comes 12 s after the first start.
		var data = typeof(GameData).GetField ("data", BindingFlags.Instance | BindingFlags.NonPublic).GetValue (GameData.GetInstance ());
		// The private save data is reached by reflection. Setting nextGiftTime to now makes the
		// gift due on the next lose screen.
		data.GetType ().GetField ("nextGiftTime").SetValue (data, DateTime.Now);
		// This plays another run on the same game and waits until it is lost.
		WaitForLose (Run (game));
		var button = UnityEngine.Object.FindObjectOfType<LineGift> ().giftButton.GetComponent<SpriteRenderer> ().bounds.center;
		game.Tap (button.x, button.y);
		Assert.Equal (new[] { "playstate", "losestate", "giftstate" }, game.Screens ());
		game.Wait (4.5F);
		Assert.True (game.Shows ("+200"));
		// The gift pays 200 coins, and more than ten bonus coins fly.
		Assert.True (UnityEngine.Object.FindObjectsOfType<BonusCoinController> ().Length > 10);
		game.TapButton ("buttonBack");
		game.Wait (3F);
		Assert.Equal (new[] { "playstate", "losestate" }, game.Screens ());
		Assert.Equal ("200", game.Top<LoseState> ().coins.label.text);
		// After the gift, the gift line is replaced by a timer line.
		Assert.Null (UnityEngine.Object.FindObjectOfType<LineGift> ());
		Assert.NotNull (UnityEngine.Object.FindObjectOfType<LineGiftTimer> ());

		// Reloading from the same folder shows that the coins were saved.
		new GameRun (game.SaveFolder);
		Assert.Equal (200, GameData.GetInstance ().GetCoins ());
	}

	[Fact]
	public void ProgressIsSavedAndLoadedOnTheNextStart ()
	{
		var game = Run ();
		SaveAll (game);
		WaitForLose (game);

		// The reloaded save keeps the best score, the play count and the shop button. A menu tap
		// now opens play with no tutorial overlay.
		game = new GameRun (game.SaveFolder);
		Assert.Equal (1, GameData.GetInstance ().GetBestScore ());
		Assert.Equal (1, GameData.GetInstance ().GetGameplays ());
		Assert.True (game.Top<MainMenuState> ().buttonShop.gameObject.activeSelf);
		game.Tap (0F, 0F);
		Assert.Equal (new[] { "playstate" }, game.Screens ());
	}

	[Fact]
	public void ArrowDamageIsTheHintsOnTheFirstLevelThenScaledByArmourAndWholeWhenPoisoned ()
	{
		var game = new GameRun ();
		// Selects the super-easy double-saves level as the test level. The checks after the first
		// save use two characters from it.
		Levels.GetInstance ().testLevel = Levels.GetInstance ().super_easy.Single (l => l.doubleSaves);
		Run (game);
		var first = Hanging ().Single ();
		// While the bubble hint is due (first level, fewer than 5 games), any hit does 0.15.
		first.OnArrowDamage (true, null, Vector2.zero);
		Assert.Equal (0.85F, Health (first), 3);
		Assert.True (first.bubbleHint.gameObject.activeSelf);
		SaveAll (game);
		game.Wait (4.5F);

		var men = Hanging ();
		foreach (var man in men)
			man.SetZeroDieSpeed ();
		var health = Health (men [0]);
		men [0].OnArrowDamage (false, null, Vector2.zero);
		Assert.Equal (0.4F, health - Health (men [0]), 3);
		GameData.GetInstance ().AddCoins (200);
		// The 200 coins pay for the upgrade, which lowers a 0.4 hit to 0.36, that is 0.4 × 0.9.
		GameData.GetInstance ().BuyArmorUpgrade ();
		health = Health (men [0]);
		men [0].OnArrowDamage (false, null, Vector2.zero);
		Assert.Equal (0.36F, health - Health (men [0]), 3);

		// A poisoned arrow through the head kills at once, whatever the armour.
		game.Top<PlayState> ().PoisonedArrows ();
		// The arrow starts at (-400, 600) moving right. One frame starts its body before the
		// contact call.
		var arrow = game.Top<PlayState> ().CreateArrow (new Vector2 (-400F, 600F), new Vector2 (500F, 0F));
		game.Frames (1);
		arrow.OnHeadContact ("body", men [1].headBody.gameObject, men [1].headBody);
		Assert.False (men [1].IsAlive ());

		// Once saved on a first level, where the hint is still due, a hit takes nothing and shows no hint.
		Run ();
		var saved = Hanging ().Single ();
		saved.Save ();
		health = Health (saved);
		saved.OnArrowDamage (false, null, Vector2.zero);
		Assert.Equal (health, Health (saved));
	}

	[Fact]
	public void ArrowSticksOnlyFastAndFirstInjuresOnceAndCutsUntilStuckAWhile ()
	{
		var game = Run ();
		var play = game.Top<PlayState> ();
		var man = Hanging ().Single ();
		ArrowController Arrow (float speed)
		{
			// Creates an arrow at (-400, 700) moving right at the given speed, and steps one frame
			// so it is live.
			var created = play.CreateArrow (new Vector2 (-400F, 700F), new Vector2 (speed, 0F));
			game.Frames (1);
			return created;
		}
		var slow = Arrow (500F);
		// A slow arrow does not stop in the wood.
		slow.OnHeadContact ("static_wood_front", null, null);
		Assert.NotEqual (Vector2.zero, slow.body.velocity);
		slow.OnHeadContact ("body", man.headBody.gameObject, man.headBody);
		// Two body contacts injure only once, taking the first-level 0.15.
		slow.OnHeadContact ("body", man.headBody.gameObject, man.headBody);
		Assert.Equal (0.85F, Health (man), 3);

		var fast = Arrow (1000F);
		// After any contact, a fast arrow can no longer stick but can still injure, while a slow
		// one can no longer injure.
		fast.OnAnyContact ();
		Assert.False (fast.CanStickIn ());
		Assert.True (fast.CanInjure ());
		var knocked = Arrow (500F);
		knocked.OnAnyContact ();
		Assert.False (knocked.CanInjure ());

		var stuck = Arrow (1000F);
		// A fast arrow into the front wood stops dead and loses its tag. It can still cut ropes
		// but cannot injure.
		stuck.OnHeadContact ("static_wood_front", null, null);
		Assert.Equal (Vector2.zero, stuck.body.velocity);
		Assert.Equal ("Untagged", stuck.body.tag);
		Assert.False (stuck.CanInjure ());
		Assert.True (stuck.CanCutTheRope ());
		// After 0.4 s stuck it no longer cuts, while a new arrow in flight does.
		game.Wait (0.4F);
		stuck.OnHeadContact ("rope", Rope (man) [5].gameObject, null);
		Assert.False (man.IsSaved ());
		Arrow (500F).OnHeadContact ("rope", Rope (man) [5].gameObject, null);
		Assert.True (man.IsSaved ());
	}

	[Fact]
	public void OneArrowThroughTwoRopesCountsOneThenTwo ()
	{
		var game = new GameRun ();
		Levels.GetInstance ().testLevel = Levels.GetInstance ().super_easy.Single (l => l.doubleSaves);
		Run (game);
		SaveAll (game);
		game.Wait (4.5F);
		var bow = Screen (Bow ());
		// The characters are sorted nearest the bow first, so ropes[0] is the near rope.
		var men = Hanging ().OrderBy (h => Mathf.Abs (h.headBody.transform.position.x - Bow ().x)).ToArray ();
		var ropes = men.Select (Rope).ToArray ();
		// The arc through the near rope's upper part and the far rope's lower part.
		var d1 = Screen (ropes [0] [ropes [0].Length * 3 / 4].position) - bow;
		var d2 = Screen (ropes [1] [ropes [1].Length / 4].position) - bow;
		// Cramer's rule fits y = slope·x + bend·x² through the two rope points measured from the
		// bow.
		float det = d1.x * d2.x * d2.x - d2.x * d1.x * d1.x;
		float slope = (d1.y * d2.x * d2.x - d2.y * d1.x * d1.x) / det, bend = (d1.x * d2.y - d2.x * d1.y) / det;
		// A downward arc has bend = −G/(2vx²), so vx = √(−G/(2·bend)). This needs bend to be
		// negative.
		float vx = Mathf.Sign (d1.x) * Mathf.Sqrt (-G / (2F * bend));
		Shoot (game, new Vector2 (vx, vx * slope));
		game.Wait (1.2F);
		Assert.All (men, m => Assert.True (m.IsSaved ()));
		Assert.True (game.Shows ("+2"));
		// The near rope counts 1 and the far rope 2. Added to the earlier save, that gives 1 + 1 +
		// 2 = 4.
		Assert.Equal ("4", game.Top<PlayState> ().scoreText.text);
	}

	[Fact]
	public void NextLevelScrollsSidewaysBetweenWaterLevelsAndVerticallyToAndFromDryOnes ()
	{
		var game = Run ();
		var play = game.Top<PlayState> ();
		var levels = Levels.GetInstance ();
		Vector3 Scroll (Level level)
		{
			var from = ObjectsCamera ().transform.position;
			// Scrolls to the given level, waits 4.5 s for the move to finish, and returns how far
			// the camera went.
			play.ScrollToNextLevel (level, true, false, Vector3.zero);
			game.Wait (4.5F);
			return ObjectsCamera ().transform.position - from;
		}
		// Vertical scrolls go a screen and a half (1600 * 1.5).
		Assert.Equal (new Vector3 (0F, 2400F), Scroll (levels.super_easy.First (l => !l.water)));
		// Sideways moves are 1500 units. Here it is dry to dry, and on the next line it is water
		// to water.
		Assert.Equal (new Vector3 (1500F, 0F), Scroll (levels.easy.First (l => !l.water)));
		Assert.Equal (new Vector3 (0F, -2400F), Scroll (levels.super_easy.First (l => l.water)));
		Assert.Equal (new Vector3 (1500F, 0F), Scroll (levels.super_easy.Last (l => l.water)));
	}
}
