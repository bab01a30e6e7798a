// The shop (outfits, upgrades, coin packs), hats, options, credits and the quit dialog, and the rules under them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : IDisposable
{
	// The shop remembers its tab for the whole program; give the next test the first one.
	public void Dispose ()
	{
		// The field is static and non-public, so it is reset by reflection. Without this reset, a
		// test that leaves the coins section chosen would make the next test's shop open on the
		// packs.
		typeof(ShopState).GetField ("currentMenuItem", BindingFlags.Static | BindingFlags.NonPublic).SetValue (null, ShopState.Section.Skins);
	}

	// A player back after one game, tutorial seen (the menu shows its buttons), with these coins.
	static GameRun Returning (int coins, Action before = null)
	{
		// The first run creates a fresh save folder. Its game ends once, so the reopened run
		// counts as a return visit.
		var game = new GameRun ();
		GameData.GetInstance ().AddCoins (coins);
		GameData.GetInstance ().OnTutorialShowed ();
		// Runs after the coins and tutorial flag are set but before the game ends. State it sets
		// is therefore in the save when the second run loads it.
		before?.Invoke ();
		GameData.GetInstance ().OnEndEndlessGame (1, 1);
		// Reopening from the same folder starts the menu from the saved state, not from the
		// objects the first run left in memory.
		return new GameRun (game.SaveFolder);
	}

	// Opens the shop from the menu and taps its tab at x (-300 upgrades, 0 outfits).
	static void OpenShop (GameRun game, float tab)
	{
		game.TapButton ("buttonShop");
		// Each wait lets the screen transition finish before the next tap lands.
		game.Wait (1.5F);
		game.Tap (tab, 470F);
		game.Wait (1.5F);
	}

	static string Product (string name)
	{
		// Reads a public static string field by name from the type "Constants" in the game's
		// assembly. Tests can then buy the same product IDs the game uses.
		return (string)typeof(GameStart).Assembly.GetType ("Constants").GetField (name).GetValue (null);
	}

	[Fact]
	public void OutfitsSwipeUnlockARandomOneForCoinsAndChooseAnOwnedOne ()
	{
		var game = Returning (250);
		var data = GameData.GetInstance ();
		OpenShop (game, 0F);
		var skins = game.Top<SkinsState> ();
		// A swipe from x 300 to -100 moves the carousel left. The two-second wait lets it coast
		// and settle.
		game.Drag (300F, 140F, -100F, 140F);
		game.Wait (2F);
		float x = skins.skinsLayer.localPosition.x;
		// Outfits sit 200 units apart, so a settled layer is at an exact multiple of -200 past the
		// first outfit.
		Assert.True (x < -200F && x % 200F == 0F, "coasts on and snaps to an outfit: " + x);
		Assert.True (skins.buttonLock.gameObject.activeSelf && !skins.buttonPlay.gameObject.activeSelf);

		game.TapButton ("buttonUnlock");
		game.Wait (2.5F);
		int skin = data.GetCurrentSkinID ();
		Assert.Equal ("unlocknewskinstate", game.Screens ().Last ());
		Assert.True (skin > 0 && data.IsSkinUnlocked (skin));
		// Unlocking cost 200 coins, so 250 leaves 50.
		Assert.Equal (50, data.GetCoins ());
		game.TapButton ("buttonPlay");
		game.Wait (1.5F);
		Assert.Equal (new[] { "playstate", "mainmenustate" }, game.Screens ());

		// Short of coins the panel shakes and nothing is bought; then back to the first outfit.
		OpenShop (game, 0F);
		skins = game.Top<SkinsState> ();
		var panel = ShopState.GetInstance ().coinsPanel.transform;
		var rest = panel.localPosition;
		game.TapButton ("buttonUnlock");
		// The tap moved the coins panel away from its resting place. That shake is what a refused
		// purchase looks like.
		Assert.NotEqual (rest, panel.localPosition);
		game.Wait (1F);
		// Compared as a tuple, so both the coins and the unlocked count are checked in one assert.
		Assert.Equal ((50, 1), (data.GetCoins (), data.GetUnlockedSkinsCount ()));
		// Swipes right, at most nine times, until the layer is back at x 0, the first outfit.
		for (int i = 0; i < 9 && skins.skinsLayer.localPosition.x < 0F; i++) {
			game.Drag (-300F, 140F, 300F, 140F);
			game.Wait (2F);
		}
		game.TapButton ("buttonPlay");
		game.Wait (1.5F);
		// Outfit 0 is owned from the start, so Play accepts it and makes it current.
		Assert.Equal (0, data.GetCurrentSkinID ());
		Assert.Equal (new[] { "playstate", "mainmenustate" }, game.Screens ());
	}

	[Fact]
	public void UpgradesTakeCoinsMoveThePriceHideItAtTheTopAndAreSaved ()
	{
		var game = Returning (3200);
		OpenShop (game, -300F);
		var upgrades = game.Top<UpgradesState> ();
		// Each tap buys one level and shows the next price. Starting at 3200, buying at 200, 500
		// and 900 spends 1600 and shows 500, 900 and 1500 in turn.
		foreach (var price in new[] { "500", "900", "1500" }) {
			game.TapButton ("buttonBuyHealth");
			Assert.Equal (price, upgrades.healthBuyPrice.text);
		}
		Assert.Equal ((3, 1600), (GameData.GetInstance ().GetHealthUpgradeLevel (), GameData.GetInstance ().GetCoins ()));
		// The health bar has one child per level. After three levels, child 2 is lit and child 3
		// is not.
		Assert.True (upgrades.healthUpgradeBar.transform.GetChild (2).gameObject.activeSelf);
		Assert.False (upgrades.healthUpgradeBar.transform.GetChild (3).gameObject.activeSelf);
		// The third purchase meets the hat challenge "Buy 3 upgrades".
		Assert.Equal ("unlocknewhatstate", game.Screens ().Last ());
		game.Wait (1F);
		game.TapButton ("buttonClose");
		game.Wait (1F);

		// The fourth level costs 1500 and leaves 100 coins. Health is then at level 4, the top, so
		// its buy button is hidden.
		game.TapButton ("buttonBuyHealth");
		Assert.False (upgrades.buttonBuyHealth.gameObject.activeSelf);
		var panel = ShopState.GetInstance ().coinsPanel.transform;
		var rest = panel.localPosition;
		// Armor's first level costs 200, more than the 100 left, so the panel shakes and nothing
		// is bought.
		game.TapButton ("buttonBuyArmor");
		Assert.NotEqual (rest, panel.localPosition);

		// Reopening the save confirms the purchases and the remaining coins were written to disk.
		new GameRun (game.SaveFolder);
		var data = GameData.GetInstance ();
		Assert.Equal ((4, 0, 100), (data.GetHealthUpgradeLevel (), data.GetArmorUpgradeLevel (), data.GetCoins ()));
	}

	[Fact]
	public void UpgradeTracksFollowThePricesAndTheirLevelsReachPlay ()
	{
		var game = new GameRun ();
		var data = GameData.GetInstance ();
		// Each of the four tracks costs 200 + 500 + 900 + 1500 = 3100. The extra 199 must be left
		// over at the end.
		data.AddCoins (4 * 3100 + 199);
		// Each entry pairs a track's buy, next-price and value calls with the value expected at
		// levels 0 to 4.
		var tracks = new (Action buy, Func<int> price, Func<float> value, float[] values)[] {
			(data.BuyArmorUpgrade, data.GetNextArmorUpgradePrice, data.GetArmorCoeff, new[] { 1F, 0.9F, 0.83F, 0.76F, 0.69F }),
			(data.BuyHealthUpgrade, data.GetNextHealthUpgradePrice, data.GetHealthCoeff, new[] { 1F, 1.07F, 1.11F, 1.15F, 1.19F }),
			(data.BuyRainbowUpgrade, data.GetNextRainbowUpgradePrice, data.GetRainbowChance, new[] { 0F, 0.15F, 0.3F, 0.4F, 0.5F }),
			(data.BuyAimUpgrade, data.GetNextAimUpgradePrice, () => data.GetAimUpgradeLevel (), new[] { 0F, 1F, 2F, 3F, 4F }) };
		foreach (var track in tracks)
			for (int level = 0; level <= 4; level++) {
				// Past level 4 there is no next price, and the price call returns -1.
				Assert.Equal (level < 4 ? new[] { 200, 500, 900, 1500 } [level] : -1, track.price ());
				Assert.Equal (track.values [level], track.value ());
				if (level < 4)
					track.buy ();
			}
		Assert.Equal ((199, 16), (data.GetCoins (), data.GetUpgradesPurchased ()));

		// Five games played, so hits are no longer softened for beginners.
		for (int i = 0; i < 5; i++)
			data.OnEndEndlessGame (1, 1);
		game = new GameRun (game.SaveFolder);
		var man = UnityEngine.Object.FindObjectOfType<HangmanController> ();
		// Health is a private instance field, read by reflection.
		var health = typeof(HangmanController).GetField ("health", BindingFlags.Instance | BindingFlags.NonPublic);
		Assert.Equal (1.19F, (float)health.GetValue (man));
		man.OnArrowDamage (false, null, Vector2.zero);
		// At armor level 4 the hit takes 0.4 × 0.69 = 0.276, so health goes from 1.19 to 0.914.
		// The check is to four decimal places.
		Assert.Equal (1.19F - 0.4F * 0.69F, (float)health.GetValue (man), 4);
		var stars = new List<CoinController> ();
		// Scrolls through every tier-3 level and collects the star objects each one spawns. With a
		// rainbow chance of 0.5, both kinds should turn up.
		foreach (var level in Levels.GetInstance ().GetLevelsByTier (3)) {
			PlayState.GetInstance ().ScrollToNextLevel (level, false, false, new Vector3 (1500F, 0F));
			game.Wait (1F);
			stars.AddRange (UnityEngine.Object.FindObjectsOfType<CoinController> ());
		}
		Assert.Contains (stars, star => star.isRainbow);
		Assert.Contains (stars, star => !star.isRainbow);
	}

	[Fact]
	public void CoinPacksShowPricesAndAddCoinsOnlyWhenTheStorePays ()
	{
		var game = Returning (0);
		// The coins tab is hidden: the shop opens on the packs when that section was left chosen.
		game.TapButton ("buttonShop");
		game.Wait (1.5F);
		// Choosing the section and leaving the shop stores it. The next opening then lands on the
		// coin packs, which have no visible tab.
		ShopState.GetInstance ().SetCurrentMenuItem (ShopState.Section.Stars);
		game.TapButton ("buttonBack");
		game.Wait (2F);
		game.TapButton ("buttonShop");
		game.Wait (1.5F);
		var packs = game.Top<CoinsShopState> ();
		Assert.Equal (new[] { "$0.99", "$1.99", "$4.99", "$9.99" }, new[] { packs.price1.text, packs.price2.text, packs.price3.text, packs.price4.text });

		game.TapButton ("buttonCoins2");
		// A few frames let the store's answer come back before coins are checked.
		game.Frames (3);
		// The store did not pay, so no coins are added.
		Assert.Equal (0, GameData.GetInstance ().GetCoins ());
		FakeStore.PayNextPurchase = true;
		game.TapButton ("buttonCoins2");
		game.Frames (3);
		// A paid pack 2 adds 2400 coins. The shop's coins label shows the new total.
		Assert.Equal (2400, GameData.GetInstance ().GetCoins ());
		Assert.Equal ("2400", ShopState.GetInstance ().coinsPanel.label.text);
	}

	[Fact]
	public void StoreAnswersUnpaidUnlessATestMakesItPay ()
	{
		var game = new GameRun ();
		var billing = BillingManager.GetInstance ();
		var paid = new List<string> ();
		Assert.Equal ("$2.99", billing.GetProductPrice (Product ("COMMON_REMOVE_ADS_ID")));
		// Without the pay flag the store answers unpaid, and this callback never runs.
		billing.BuyItem (Product ("COMMON_COINS_PACK_1"), () => paid.Add ("first"));
		game.Frames (2);
		Assert.Empty (paid);
		Assert.True (GameData.GetInstance ().HaveAds ());

		// Paid: the latest callback for the product runs (a reopened shop's), and the ads go.
		FakeStore.PayNextPurchase = true;
		billing.BuyItem (Product ("COMMON_COINS_PACK_1"), () => paid.Add ("second"));
		game.Frames (2);
		// Only the callback from the latest BuyItem for this product runs. The earlier unpaid one
		// stays silent.
		Assert.Equal (new[] { "second" }, paid);
		// A paid purchase also turns the ads off.
		Assert.False (GameData.GetInstance ().HaveAds ());
		Assert.False (FakeStore.PayNextPurchase);
	}

	[Fact]
	public void RandomOutfitIsALockedOneUntilNoneIsLeft ()
	{
		var game = Returning (400);
		var data = GameData.GetInstance ();
		// Outfit 0 is owned from the start, so unlocking all the others takes TotalSkinsCount
		// minus 1 picks. Each pick must be a locked ID between 1 and 30.
		for (int i = 1; i < data.TotalSkinsCount (); i++) {
			int id = data.GetRandomSkinID ();
			Assert.InRange (id, 1, 30);
			Assert.False (data.IsSkinUnlocked (id));
			data.UnlockNewSkin (id);
		}
		// With nothing left, the random pick returns -1 and 30 outfits are owned.
		Assert.Equal ((-1, false, 30), (data.GetRandomSkinID (), data.HasLockedSkins (), data.GetUnlockedSkinsCount ()));
		// All owned: Unlock takes nothing, whatever the coins.
		OpenShop (game, 0F);
		game.TapButton ("buttonUnlock");
		game.Wait (1F);
		// Unlock neither spends coins nor opens the new-outfit screen.
		Assert.Equal ((400, "skinsstate"), (data.GetCoins (), game.Screens ().Last ()));
	}

	[Fact]
	public void HatsCarouselShowsChallengesAndWearsAnOwnedHat ()
	{
		// "Play the endless mode 5 times" was met and its hat won on an earlier visit.
		var game = Returning (0, () => {
			// Five endless-mode endings meet that challenge. The check then grants its hat before
			// the game ends and saves.
			GameData.GetInstance ().ReportHatChallengeAction (HatChallengeAction.endGameInEndlessMode, 5);
			GameData.GetInstance ().CheckNewHatUnlocked ();
		});
		game.TapButton ("buttonHats");
		game.Wait (1.5F);
		var hats = game.Top<SelectHatState> ();
		// The counter reads "1 / 19" with one hat owned.
		Assert.Equal ("1 / 19", hats.progress.text);
		for (int i = 0; i < 2; i++) {
			// Two short swipes move the carousel onto a hat that is still locked. The lock button
			// and its challenge text are shown.
			game.Drag (300F, 200F, 250F, 200F);
			game.Wait (2F);
		}
		Assert.True (hats.buttonLock.gameObject.activeSelf && game.Shows ("Complete 1 challenges") && game.Shows ("(0 / 1)"));
		// The sprite's red channel sits near 0.35 here, against 1 for the hat beside it.
		Assert.Equal (0.35F, hats.layer.GetChild (2).GetComponent<SpriteRenderer> ().color.r, 2);
		Assert.Equal (1F, hats.layer.GetChild (1).GetComponent<SpriteRenderer> ().color.r);

		// Swipes back onto the owned hat.
		game.Drag (150F, 200F, 200F, 200F);
		game.Wait (2F);
		game.TapButton ("buttonPlay");
		game.Wait (2F);
		Assert.Equal (1, GameData.GetInstance ().GetCurrentHatID ());
		var men = UnityEngine.Object.FindObjectsOfType<HangmanController> ();
		Assert.NotEmpty (men);
		// Every hangman on screen wears the sprite for hat 1.
		Assert.All (men, man => Assert.Equal ("hat_1", man.headBody.GetComponentInChildren<HatController> ().GetComponent<SpriteRenderer> ().sprite.name));
	}

	[Fact]
	public void MetHatChallengesOpenTheNewHatScreenOneAfterAnother ()
	{
		var game = Returning (0);
		var data = GameData.GetInstance ();
		data.ReportHatChallengeAction (HatChallengeAction.buyUpgrade, 2);
		// Two upgrades do not meet "Buy 3 upgrades".
		Assert.False (data.CheckNewHatUnlocked ());
		// Progress text for three hats: "(0 / 3)" for hat 12, an empty string for hat 0, and
		// "coming soon" for hat 20.
		Assert.Equal (("(0 / 3)", "", "coming soon"), (data.GetHatChallengeProgress (12), data.GetHatChallengeProgress (0), data.GetHatChallengeProgress (20)));
		data.ReportHatChallengeAction (HatChallengeAction.buyUpgrade, 3);
		data.ReportHatChallengeAction (HatChallengeAction.unlockSkin, 3);
		// Both challenges are now met. The first screen shown is for hat 5, "Unlock 3 outfits".
		Assert.True (data.CheckNewHatUnlocked ());
		Assert.True (data.IsHatUnlocked (5) && !data.IsHatUnlocked (12) && game.Shows ("Unlock 3 outfits"));

		// Closing it shows the next met challenge, whose Play wears that hat.
		game.Wait (1F);
		game.TapButton ("buttonClose");
		game.Wait (1F);
		Assert.True (game.Shows ("Buy 3 upgrades"));
		game.TapButton ("buttonPlay");
		game.Wait (1F);
		// Hat 12 is now worn. Three hats are counted as unlocked.
		Assert.Equal ((12, 3), (data.GetCurrentHatID (), data.GetHatsUnlocked ()));
		Assert.Equal (new[] { "playstate", "mainmenustate" }, game.Screens ());
		// Once both screens have been shown, the check finds nothing new.
		Assert.False (data.CheckNewHatUnlocked ());

		// Only endless games count toward "Play the endless mode 5 times": after a challenge game the fourth lost run
		// does not open it, the fifth does once the lose screen's delay is over.
		data.OnEndChallengeGame (new ChallengeCollectStars (2), false);
		data.OnEndEndlessGame (1, 1);
		data.OnEndEndlessGame (1, 1);
		for (int endless = 4; endless <= 5; endless++) {
			// A tap starts a run. The loop waits up to 3600 frames for the lose screen.
			game.Tap (0F, 0F);
			for (int i = 0; i < 3600 && game.Top<LoseState> () == null; i++)
				game.Frames (1);
			game.Wait (1F);
			Assert.Equal ("losestate", game.Screens ().Last ());
			game.Wait (1F);
			// Only the fifth endless loss shows the new-hat screen, and only after the lose screen
			// has been up for its delay.
			Assert.Equal (endless == 5, game.Shows ("Play the endless mode 5 times"));
			if (endless == 4) {
				game.TapButton ("buttonRestart");
				game.Wait (1F);
			}
		}
		new GameRun (game.SaveFolder);
		// Reopening confirms both won hats were saved.
		Assert.True (GameData.GetInstance ().IsHatUnlocked (1) && GameData.GetInstance ().IsHatUnlocked (12));
	}

	[Fact]
	public void OptionsToggleAndKeepSettingsShowCreditsAndReplayTheTutorial ()
	{
		var game = Returning (0);
		// Vibration's starting value is read first, so the test can check it flips whatever the
		// default.
		bool vibration = GameData.GetInstance ().IsVibrationOn ();
		game.TapButton ("buttonOptions");
		game.Wait (1.5F);
		game.TapButton ("buttonSound");
		game.TapButton ("buttonVibration");
		game.TapButton ("buttonCredits");
		game.Wait (1F);
		Assert.True (game.Shows (Application.version) && game.Shows ("© " + DateTime.Now.Year));
		game.TapButton ("buttonBack");
		game.Wait (1F);
		Assert.Equal ("optionsstate", game.Screens ().Last ());
		game.TapButton ("buttonBack");
		game.Wait (1.5F);
		Assert.Equal (new[] { "playstate", "mainmenustate" }, game.Screens ());

		game.TapButton ("buttonOptions");
		game.Wait (1.5F);
		game.TapButton ("buttonTutorial");
		game.Wait (2F);
		Assert.Equal ("tutorialanimationstate", game.Screens ().Last ());
		// Replaying the tutorial also sets the flag that the tutorial needs showing.
		Assert.True (GameData.GetInstance ().NeedShowTutorial ());

		new GameRun (game.SaveFolder);
		Assert.False (GameData.GetInstance ().IsSoundOn ());
		Assert.NotEqual (vibration, GameData.GetInstance ().IsVibrationOn ());
	}

	[Fact]
	public void EscapeOnTheMenuAsksToQuitNoClosesYesSavesAndEnds ()
	{
		var game = Returning (0);
		game.Key (KeyCode.Escape);
		game.Wait (0.5F);
		Assert.True (game.Shows ("Do you want to quit?"));
		game.TapButton ("buttonNo");
		game.Wait (1F);
		Assert.Equal (new[] { "playstate", "mainmenustate" }, game.Screens ());

		game.Key (KeyCode.Escape);
		game.Wait (0.5F);
		// Coins added while the dialog is open are saved by Yes, as the reload shows.
		GameData.GetInstance ().AddCoins (30);
		game.TapButton ("buttonYes");
		Assert.True (Player.QuitRequested);
		new GameRun (game.SaveFolder);
		Assert.Equal (30, GameData.GetInstance ().GetCoins ());
	}
}
