/*
 * Holds the player's progress in one lazily created instance and stores it as a binary-serialized
 * GameInfo file in the persistent data folder. Load must run before Save can write, because Save
 * returns early until Load has set the file path. Gameplay events such as ending a game, buying an
 * upgrade, completing a challenge or resurrecting update counters and forward them to the
 * uncompleted hat challenges. Some of these calls save and others only change memory, so those
 * changes persist on the next call that saves.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.Linq;

public class GameData
{
    private bool logoShowed;
    /// <summary>
    /// Raised by UnlockChallenge and cleared only by ResetWasChallengeUnlock; it is not part of
    /// GameInfo, so it lasts for the session only.
    /// </summary>
    public bool WasChallengeUnlock
    {
        get;
        private set;
    }

    /// <summary>
    /// Sends the action and its count to each hat challenge that is not null and not yet completed,
    /// so finished challenges receive no more reports.
    /// </summary>
    public void ReportHatChallengeAction(HatChallengeAction action, int data = 0)
    {
        foreach (var challenge in HatChallenges.GetInstance().all)
        {
            if (challenge == null) continue;
            if (challenge.IsCompleted()) continue;

            challenge.ReportAction(action, data);
        }
    }

    /// <summary>
    /// The range check runs before the zero check, so an empty challenge list gives "coming soon"
    /// even for 0; index 0 otherwise gives an empty string.
    /// </summary>
    public string GetHatChallengeDesctiption(int number)
    {
        if (number >= HatChallenges.GetInstance().all.Length)
        {
            return "coming soon";
        }
        if (number == 0) return string.Empty;
        return HatChallenges.GetInstance().all[number].GetDescription();
    }
    /// <summary>
    /// Unlike the description, this checks 0 before the range; a non-empty progress text P is
    /// returned as "(P)", and an empty one stays empty.
    /// </summary>
    public string GetHatChallengeProgress(int number)
    {
        if (number == 0) return string.Empty;
        if (number >= HatChallenges.GetInstance().all.Length)
        {
            return "coming soon";
        }

        var progress = HatChallenges.GetInstance().all[number].GetProgressString();
        if (progress == string.Empty) return string.Empty;
        return "(" + progress + ")";
    }
    /// <summary>
    /// Scans hats from index 1, because hat 0 starts unlocked. It unlocks only the first completed
    /// but still locked hat, opens the unlock screen for it and returns true. Further unlocks need
    /// another call.
    /// </summary>
    public bool CheckNewHatUnlocked(bool is_lose_state = false, float delay = 0)
    {
        for (int i = 1; i < HatChallenges.GetInstance().all.Length;i++ )
        {
            var challenge = HatChallenges.GetInstance().all[i];
            if (challenge.IsCompleted() && !IsHatUnlocked(i) )
            {
                UnlockNewCharacter(i);
                // In a lose state the unlock screen is deferred through a DNTimer added to the
                // current top state. The delegate captures i, which stays fixed because the method
                // returns right after.
                if (is_lose_state)
                {
                    var state = DNStateManager.GetInstance().GetTopState();
                    state.AddGameObject(
                        new DNTimer(delegate 
                        {
                            (DNStateManager.GetInstance().PushState("prefabs/states/unlocknewhatstate") as HatUnlockedState).SetNumber(i);
                        }, delay, 1));
                }
                else
                  (DNStateManager.GetInstance().PushState("prefabs/states/unlocknewhatstate") as HatUnlockedState).SetNumber(i);
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Adds the id only once and saves only when it was new, so repeated completions don't
    /// duplicate entries.
    /// </summary>
    private void UnlockNewCharacter(int id)
    {
        if (!data.unlockedHats.Contains(id))
        {
            data.unlockedHats.Add(id);
            Save();
        }
    }

    public bool IsHatUnlocked(int id)
    {
        return data.unlockedHats.Contains(id);
    }

    public void SetCurrentHat(int id)
    {
        data.currentHat = id;
        Save();
    }

    /// <summary>
    /// Includes hat 0, which every new save starts with.
    /// </summary>
    public int GetHatsUnlocked()
    {
        return data.unlockedHats.Count;
    }

    /// <summary>
    /// Session-only flag set by OnPlayChallenge and never written to the save file.
    /// </summary>
    private bool challengePlayed = false;

    public bool ChallengePlayed()
    {
        return challengePlayed;
    }

    public void OnPlayChallenge()
    {
        challengePlayed = true;
    }

    /// <summary>
    /// The instance starts with default GameInfo values until Load replaces them.
    /// </summary>
    public static GameData GetInstance()
    {
        if (g_instance == null)
        {
            g_instance = new GameData();
        }
        return g_instance;
    }

    /// <summary>
    /// The serialized save record. Fields marked OptionalField may be missing from files written
    /// before those fields existed; such fields then keep the values set in SetDefaultValues.
    /// </summary>
    [Serializable]
	private class GameInfo
    {
		public bool haveAds;
        public int upgradeArmor;
        public int upgradeHealth;
        public int upgradeAim;
        public int upgradeRainbow;
		public int highScore;
		public int coins;
		public bool soundOn;
		public bool needShowTutorial;
		public bool needShowRate;
		public int gameplaysBeforeShowRate;
        [OptionalField]
        public int giftsTaken;
		public DateTime nextGiftTime;
		public int gamesPlayed;
		public int gameplaysBeforeGift;
		public DateTime lastShowGiftTime;
		public int currentSkin;
		public List<int> unlockedSkinsIDs;
        public List<int> challengesCompleted;
        [OptionalField]
        public List<int> unlockedHats;
        [OptionalField]
        public int currentHat;
        [OptionalField]
        public int endlessGamesPlayed;
        [OptionalField]
        public int challengeGamesPlayed;
        [OptionalField]
        public int challengeGamesWon;
        [OptionalField]
        public int resurrectionCount;
        [OptionalField]
        public List<DateTime> visitDates;
        [OptionalField]
        public bool vibrationOn;
        [OptionalField]
        public DateTime nextCoinsForAdsTime;
        [OptionalField]
        public int currentChallengeFailedCount;
        [OptionalField]
        public List<int> unlockedChallenges;

        /// <summary>
        /// New-player defaults: ads on, sound on, tutorial and rating prompt pending, skin 0 and
        /// hat 0 unlocked, and the first gift due 0.2 minutes (12 seconds) from now.
        /// </summary>
        public GameInfo()
        {
            haveAds = true;
            soundOn = true;
            needShowTutorial = true;
            needShowRate = true;
            gameplaysBeforeShowRate = 20;
            nextGiftTime = DateTime.Now.Add(TimeSpan.FromMinutes(0.2));
            lastShowGiftTime = DateTime.Now;
            unlockedSkinsIDs = new List<int>() {0};
            challengesCompleted = new List<int>();
            unlockedHats = new List<int>() { 0 };
            visitDates = new List<DateTime>();
            nextCoinsForAdsTime = DateTime.Now;
            unlockedChallenges = new List<int>();
        }

        /// <summary>
        /// Runs before the formatter fills the fields. Each value set here survives only when the
        /// file lacks that field, because stored fields overwrite it. Binary deserialization does
        /// not call the constructor, so lists and times need to be set here.
        /// </summary>
        [OnDeserializing()]
        void SetDefaultValues(StreamingContext sc)
        {
            try
            {
                nextGiftTime = DateTime.Now.Add(TimeSpan.FromMinutes(0.2));
                gamesPlayed = 0;
                gameplaysBeforeGift = 0;
                lastShowGiftTime = DateTime.Now;
                currentSkin = 0;
                unlockedSkinsIDs = new List<int>() { 0 };
                challengesCompleted = new List<int>();
                haveAds = true;
                giftsTaken = 0;
                unlockedHats = new List<int>() { 0 };
                currentHat = 0;
                endlessGamesPlayed = 0;
                challengeGamesPlayed = 0;
                challengeGamesWon = 0;
                resurrectionCount = 0;
                visitDates = new List<DateTime>();
                vibrationOn = true;
                nextCoinsForAdsTime = DateTime.Now;
                currentChallengeFailedCount = 0;
                unlockedChallenges = new List<int>();
            }
            catch (Exception)
            {

            }

        }
    }

    /// <summary>
    /// Session-only counter that OnEndEndlessGame lowers. Starting at 1, the first finished endless
    /// game already brings it to 0, which lets CanShowShare pass.
    /// </summary>
    private int gameplaysBeforeShare = 1; // share need to show after start
    /// <summary>
    /// The current upgrade level indexes this table: level 0 costs 200, level 3 costs 1500, and
    /// level 4 means fully upgraded.
    /// </summary>
    private int[] upgradePrices = new int[] { 200, 500, 900, 1500 };

    private static GameData g_instance = null;

    /// <summary>
    /// Set only in Load; Save relies on wasLoad to know this path has been set.
    /// </summary>
    private string fileName;
    private GameInfo data = new GameInfo();
    private bool wasLoad;

    public bool IsLogoShowed()
    {
        return logoShowed;
    }

    public void LogoShowed()
    {
        logoShowed = true;
    }

    public int GetBestScore()
    {
        return data.highScore;
    }

    /// <summary>
    /// A negative amount spends coins, and the total is clamped at zero. Nothing is saved here.
    /// </summary>
    public void AddCoins(int amount)
    {
        data.coins += amount;
        
        if (data.coins < 0)      data.coins = 0;
    }


    /// <summary>
    /// Reads the save file if it exists. If deserialization fails, the unreadable file is copied to
    /// .bak and the in-memory data stays unchanged. wasLoad is set first, so Save works afterwards
    /// even when the file was missing or unreadable.
    /// </summary>
    public void Load()
    {
        try
        {
            wasLoad = true;
            fileName = Application.persistentDataPath + "/gibbets15.secret";

            if (File.Exists(fileName))
            {
                BinaryFormatter bf = new BinaryFormatter();
                FileStream file = File.Open(fileName, FileMode.Open);

                try {
                    data = (GameInfo)bf.Deserialize(file);
                }catch(Exception e)
                {
                    Debug.LogError("data doesn't exist, load first. " + e.Message);
                    // Kept aside, as the next Save writes a new file over it.
                    file.Close();
                    File.Copy(fileName, fileName + ".bak", true);
                }
                file.Close();
            }
            else
            {
                Debug.Log("gamedata file doesn't exist");
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Load error: " + e.Message);
        }

        // Remote settings are requested after every Load, whether or not reading succeeded.
        LoadRemoteSettings();
    }

    /// <summary>
    /// Rewrites the whole file with the current data; errors are logged and not rethrown.
    /// </summary>
    public void Save()
    {
        // Before Load, fileName has not been set, so nothing is written.
        if (!wasLoad)
            return;
        
        try
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Create(fileName);
            bf.Serialize(file, data);
            file.Close();
        }
        catch (Exception e)
        {
            Debug.LogError("Save Error: " + e.Message);
        }
    }
    /// <summary>
    /// A first score never counts as a high score: with highScore 0, a score of 50 returns false.
    /// </summary>
    public bool IsHighscore(int score)
    {
        return (score > data.highScore) && (data.highScore != 0);
    }

    public bool OnEndEndlessGame(int score, int rounds)
    {
        // Compared against the old best before it is updated below, so the result reflects whether
        // this game beat a non-zero previous record.
        bool new_highscore = (score > data.highScore) && (data.highScore != 0);
        // NeedShowRate becomes true once this count reaches 0.
        data.gameplaysBeforeShowRate--;
        data.highScore = Math.Max(score, data.highScore);
        data.gamesPlayed ++;

        data.endlessGamesPlayed++;

        AchievementsManager.GetInstance().ReportScore(score);
        AchievementsManager.GetInstance().ReportAchievementAction(AchievementActions.REPORT_SCORE, score);
        gameplaysBeforeShare--;

        ReportHatChallengeAction(HatChallengeAction.endGameInEndlessMode, data.endlessGamesPlayed);
        Save();

        return new_highscore;
    }

    public void OnEndChallengeGame(ChallengeBase challenge, bool complete)
    {
        data.gameplaysBeforeShowRate--;
        data.gamesPlayed ++;

        data.challengeGamesPlayed++;

        // If the next challenge is still locked, the player has not advanced, so the failure
        // streak grows; otherwise it resets. For example, after playing challenge 3 while 4 is
        // still locked, the count rises.
        if (IsChallengeLocked(challenge.GetNumber() + 1))
        {
            data.currentChallengeFailedCount ++;
        }
        else
        {
            data.currentChallengeFailedCount = 0;
        }

        if (complete)
        {
            data.challengeGamesWon++;
        }

        ReportHatChallengeAction(HatChallengeAction.endGameInChallengeMode, data.challengeGamesPlayed);

        Save();
    }

    public bool CanShowShare(int round)
    {

        // Both conditions must hold: the round exceeds SHARE_MIN_SCORE, and enough endless games
        // have ended since the last offer.
        if ( round > Constants.SHARE_MIN_SCORE && gameplaysBeforeShare <= 0  )
        {
            return true;
        }

        return false;
    }

    public void OnShowShareOffer()
    {
        // Restarts the countdown that OnEndEndlessGame lowers.
        gameplaysBeforeShare = Constants.ROUNDS_BETWEEN_SHARE;
    }

    public int GetGameplays()
    {
        return data.gamesPlayed;
    }

    public int GetEndlessGameplays()
    {
        return data.endlessGamesPlayed;
    }

    /// <summary>
    /// True until any endless or challenge game has been counted.
    /// </summary>
    public bool IsFirstSession()
    {
        return data.challengeGamesPlayed == 0 && data.endlessGamesPlayed == 0;
    }

    public int GetChallengeGameplays()
    {
        return data.challengeGamesPlayed;
    }

    public int GetCoins()
    {
        return data.coins;
    }

    public void SetSound( bool sound_on )
    {
        data.soundOn = sound_on;
        Save();
    }

    public bool IsSoundOn()
    {
        return data.soundOn;
    }

    public void SetVibration(bool vibration_on)
    {
        data.vibrationOn = vibration_on;
        Save();
    }

    public bool IsVibrationOn()
    {
        return data.vibrationOn;
    }

    public void SetCurrentSkin( int ball_id )
    {
        data.currentSkin = ball_id;
        Save();
    }

    /// <summary>
    /// While gameplaysBeforeGift is positive, a gift stays hidden within 5 minutes of the last
    /// display. Otherwise a gift shows once nextGiftTime has passed and more than one game has been
    /// played.
    /// </summary>
    public bool NeedShowGift()
    {
        if (data.gameplaysBeforeGift > 0)
        {
            if ((DateTime.Now - data.lastShowGiftTime).TotalMinutes < 5)
            {
                return false;
            }
        }

        return  (data.nextGiftTime - DateTime.Now).TotalSeconds <= 0 && data.gamesPlayed > 1;
    }

    public bool NeedShowRate()
    {
        return data.gameplaysBeforeShowRate <= 0 && data.needShowRate;
    }

    public void OnShowRate()
    {
        // The rate prompt returns after 15 more games; this is not saved here.
        data.gameplaysBeforeShowRate = 15;
    }

    public void OnRateClick()
    {
        data.needShowRate = false;
        Save();
    }

    public int GetGiftsTaken()
    {
        return data.giftsTaken;
    }

    /// <summary>
    /// The first gift is 200 coins. Later gifts use Random.Range(0, 2), which yields 0 or 1, so
    /// they are 80 or 80 + 0.1 × 200 = 100 coins.
    /// </summary>
    public int GetGiftValue()
    {
        if (data.giftsTaken == 0)
        {
            return 200;
        }
        return (int)(80 + 0.1f * UnityEngine.Random.Range(0, 2) * 200) ;
    }

    /// <summary>
    /// The wait grows with the gifts taken: 5 minutes after the first, 30 minutes after the second,
    /// then 6 hours. This is not saved here.
    /// </summary>
    public void OnGiveGift()
    {
        data.giftsTaken ++;
        if (data.giftsTaken == 1)
        {
            data.nextGiftTime = DateTime.Now.Add(TimeSpan.FromMinutes(5));
        }
        else if (data.giftsTaken == 2)
        {
            data.nextGiftTime = DateTime.Now.Add(TimeSpan.FromMinutes(30));
        }
        else
        {
            data.nextGiftTime = DateTime.Now.Add(TimeSpan.FromHours(6));
        }
    }

    public bool NeedShowTutorial()
    {
        return data.needShowTutorial;
    }

    public void SetNeedShowTutorial()
    {
        data.needShowTutorial = true;
    }

    public void OnTutorialShowed()
    {
        data.needShowTutorial = false;
    }

    public void OnShowGift()
    {
        data.gameplaysBeforeGift = 2;
        data.lastShowGiftTime = DateTime.Now;
    }

    /// <summary>
    /// Time left until the next gift, clamped to zero once it has passed.
    /// </summary>
    public TimeSpan GetGiftTime()
    {
        TimeSpan time = data.nextGiftTime - DateTime.Now;
        if (time.TotalSeconds <= 0)
        {
            return TimeSpan.Zero;
        }
        else
        {
            return time;
        }
    }

    public bool IsSkinUnlocked(int id)
    {
        return data.unlockedSkinsIDs.Contains(id);
    }

    /// <summary>
    /// Fixed skin count used by the random locked-skin pick and the first-half test.
    /// </summary>
    public int TotalSkinsCount()
    {
        return 31;
    }

    public int GetUnlockedSkinsCount()
    {
        // Skin 0 is unlocked from the start and is left out of this count.
        return data.unlockedSkinsIDs.Count - 1;
    }

    public void UnlockNewSkin(int skin_id)
    {
        // There is no duplicate check here. Achievements receive the list size, which includes
        // skin 0.
        data.unlockedSkinsIDs.Add(skin_id);
        AchievementsManager.GetInstance().ReportAchievementAction(AchievementActions.UNLOCK_CHARACTER, data.unlockedSkinsIDs.Count);
        Save();
    }

    public int GetCurrentSkinID()
    {
        return data.currentSkin;
    }

    public int GetCurrentHatID()
    {
        return data.currentHat;
    }

    public bool IsCurrentSkinInFirstHalf()
    {
        // With 31 skins, integer division gives 15, so ids 0 to 14 are in the first half.
        return data.currentSkin < TotalSkinsCount() / 2;
    }

    public bool IsCurrentHatInFirstHalf()
    {
        return data.currentHat < Hats.instance.hats.Length / 2;
    }

    /// <summary>
    /// Collects the ids from 0 to 30 that are not unlocked and picks one with Utils.AnyOf. It
    /// returns -1 when every skin is unlocked, which HasLockedSkins relies on.
    /// </summary>
    public int GetRandomSkinID()
    {
        List<int> locked_skins = new List<int>();

        int total_skins = TotalSkinsCount();
        for( int i = 0; i < total_skins; i++)
        {
            if (!IsSkinUnlocked(i))
            {
                locked_skins.Add(i);
            }
        }

        if (locked_skins.Count > 0)
        {
            return Utils.AnyOf(locked_skins);
        }

        return -1;
    }

    public bool HasLockedSkins()
    {
        return GetRandomSkinID() != -1;
    }

    // Challenge.mode
    public int  GetChallengesCompleted()
    {
        return data.challengesCompleted.Count;
    }

    /// <summary>
    /// Hat challenges are notified only for a new completion, with the new total; the save happens
    /// either way.
    /// </summary>
    public void CompleteChallenge( int challenge_id )
    {
        if (!data.challengesCompleted.Contains(challenge_id))
        {
            data.challengesCompleted.Add(challenge_id);
            ReportHatChallengeAction(HatChallengeAction.completeChallenge, GetChallengesCompleted());
        }

        Save();
    }

    public bool IsChallengeCompleted(int challenge_id)
    {
        return data.challengesCompleted.Contains(challenge_id);
    }


    /// <summary>
    /// Subscribes first and then forces a fetch, so the fetched values reach RemoteSettingsUpdated.
    /// </summary>
    void LoadRemoteSettings()
    {
        UnityEngine.RemoteSettings.Updated += RemoteSettingsUpdated;
        UnityEngine.RemoteSettings.ForceUpdate();
    }

    public int GetResurrectionsCount()
    {
        return data.resurrectionCount;
    }

    void RemoteSettingsUpdated()
    {
        // Each key falls back to the current constant, so a missing remote value leaves that
        // setting unchanged.
        Constants.INTERSTITIALS_FREQUENCY = RemoteSettings.GetInt("INTERSTITIALS_FREQUENCY", Constants.INTERSTITIALS_FREQUENCY);
        Constants.ROUNDS_BETWEEN_RESURRECTIONS = RemoteSettings.GetInt("ROUNDS_BETWEEN_RESURRECTIONS", Constants.ROUNDS_BETWEEN_RESURRECTIONS);
        Constants.SCORE_TO_OFFER_RESURRECTION = RemoteSettings.GetInt("SCORE_TO_OFFER_RESURRECTION", Constants.SCORE_TO_OFFER_RESURRECTION);
        Constants.ADS_REWARD_AMOUNT = RemoteSettings.GetInt("ADS_REWARD_AMOUNT", Constants.ADS_REWARD_AMOUNT);
        Constants.IS_AUTO_LOCAL_NOTIFICATIONS = RemoteSettings.GetBool("IS_AUTO_LOCAL_NOTIFICATIONS", Constants.IS_AUTO_LOCAL_NOTIFICATIONS);

    }

    /// <summary>
    /// Challenge 0 and explicitly unlocked challenges are open. Otherwise a challenge is open up to
    /// one past the highest completed number. For example, with {0, 2} completed the max is 2, so 3
    /// is open and 4 is locked. With nothing completed, every number above 0 is locked.
    /// </summary>
    public bool IsChallengeLocked(int number)
    {
        if (number == 0) return false;
        if (data.unlockedChallenges.Contains(number)) return false;
        if (data.challengesCompleted.Count == 0) return true;
        int max_challenge = data.challengesCompleted.Max();
        return number > (max_challenge + 1);
    }

    public int GetNextArmorUpgradePrice()
    {
        // Level 4 equals the table length, so -1 marks a maxed upgrade.
        if (data.upgradeArmor >= upgradePrices.Length)
        {
            return -1;
        }

        return upgradePrices[data.upgradeArmor];
    }


    public void BuyArmorUpgrade()
    {
        // The price is read at the current level before the level rises, so these two lines must
        // stay in this order. Hat challenges receive the total number of upgrades bought.
        data.coins -= GetNextArmorUpgradePrice();
        data.upgradeArmor += 1;
        ReportHatChallengeAction(HatChallengeAction.buyUpgrade, GetUpgradesPurchased());
        Save();
    }

    public int GetArmorUpgradeLevel()
    {
        return data.upgradeArmor;
    }

    public float GetArmorCoeff()
    {
        // One multiplier per level from 0 to 4, matching the four prices plus the base level.
        float[] coeffs = { 1, 0.9f, 0.83f, 0.76f, 0.69f };

        return coeffs[data.upgradeArmor];
    }

    public int GetNextAimUpgradePrice()
    {
        if (data.upgradeAim >= upgradePrices.Length)
        {
            return -1;
        }

        return upgradePrices[data.upgradeAim];
    }


    public void BuyAimUpgrade()
    {
        data.coins -= GetNextAimUpgradePrice();
        data.upgradeAim += 1;
        ReportHatChallengeAction(HatChallengeAction.buyUpgrade, GetUpgradesPurchased());
        Save();
    }

    public int GetAimUpgradeLevel()
    {
        return data.upgradeAim;
    }

    public int GetNextHealthUpgradePrice()
    {
        if (data.upgradeHealth >= upgradePrices.Length)
        {
            return -1;
        }

        return upgradePrices[data.upgradeHealth];
    }


    public void BuyHealthUpgrade()
    {
        data.coins -= GetNextHealthUpgradePrice();
        data.upgradeHealth += 1;
        ReportHatChallengeAction(HatChallengeAction.buyUpgrade, GetUpgradesPurchased());
        Save();
    }

    public int GetHealthUpgradeLevel()
    {
        return data.upgradeHealth;
    }

    public float GetHealthCoeff()
    {
        // Health multiplier per level from 0 to 4, in the same layout as the armor table.
        float[] coeffs = { 1, 1.07f, 1.11f, 1.15f, 1.19f };
        return coeffs[data.upgradeHealth];
    }

    public int GetNextRainbowUpgradePrice()
    {
        if (data.upgradeRainbow >= upgradePrices.Length)
        {
            return -1;
        }

        return upgradePrices[data.upgradeRainbow];
    }


    public void BuyRainbowUpgrade()
    {
        data.coins -= GetNextRainbowUpgradePrice();
        data.upgradeRainbow += 1;
        ReportHatChallengeAction(HatChallengeAction.buyUpgrade, GetUpgradesPurchased());
        Save();
    }

    public void BuyRessurect(int cost)
    {
        // Spends coins with no floor at zero and no save.
        data.coins -= cost;
    }


    public int GetRainbowUpgradeLevel()
    {
        return data.upgradeRainbow;
    }

    public float GetRainbowChance()
    {
        float[] coeffs = { .0f, .15f, .30f, .40f, .50f };
        // The level is clamped into the table, so any level past 4 keeps the 0.5 chance.
        return coeffs[Mathf.Clamp(data.upgradeRainbow, 0, coeffs.Length - 1)];
    }

    public void ResetAllData()
    {
        // Replaces the data in memory only; the file changes on the next Save.
        data = new GameInfo();
    }

    public bool HasUpgradeToUnlock()
    {
        // If all four upgrades are maxed, the result is false. Otherwise it is true when any
        // upgrade that isn't maxed costs no more than the current coins.
        if (GetNextArmorUpgradePrice() == -1 &&
           GetNextAimUpgradePrice() == -1 &&
           GetNextHealthUpgradePrice() == -1 &&
           GetNextRainbowUpgradePrice() == -1)
        {
            return false;
        }

        return (GetNextArmorUpgradePrice() != -1 && data.coins >= GetNextArmorUpgradePrice()) ||
           (GetNextAimUpgradePrice() != -1 && data.coins >= GetNextAimUpgradePrice()) ||
           (GetNextHealthUpgradePrice() != -1 && data.coins >= GetNextHealthUpgradePrice()) ||
           (GetNextRainbowUpgradePrice() != -1 && data.coins >= GetNextRainbowUpgradePrice());
    }

    public void RemoveAds()
    {
        data.haveAds = false;
        Save();
    }

    public int GetNextUncompletedChallengeNumber(int challenge_num)
    {
        // A new Challenges object is built only to read the count. The loop returns the first
        // index from challenge_num on that is neither completed nor locked, or -1 if none is.
        Challenges challenges = new Challenges();
        for (int i = challenge_num; i < challenges.all.Length; i++)
        {
            if (! IsChallengeCompleted(i) && !IsChallengeLocked(i))
            {
                return i;
            }
        }
        return -1;
    }

    public int GetChallengesPlayed()
    {
        return data.challengeGamesPlayed;
    }

    public int GetUpgradesPurchased()
    {
        return data.upgradeAim + data.upgradeArmor + data.upgradeHealth + data.upgradeRainbow;
    }

    public bool HaveAds()
    {
        return data.haveAds;
    }

    public void OnResurrect()
    {
        // Counts and reports the resurrection without saving.
        data.resurrectionCount++;
        ReportHatChallengeAction(HatChallengeAction.resurrect, data.resurrectionCount);
    }

    public void OnVisitGame()
    {
        // Records this visit first, so the streak computed next starts from today.
        data.visitDates.Add(DateTime.Now);
        ReportHatChallengeAction(HatChallengeAction.playDay, CalcPlayDaysInARow());
    }

    /// <summary>
    /// Skips the newest entry, which is today's visit, and walks back from the current date. Visits
    /// on the same calendar day are ignored, each step back of exactly one day adds 1, and a larger
    /// gap stops the walk. For example, with visits Mon, Tue, Tue and Wed (today), Tue adds 1, the
    /// second Tue is skipped and Mon adds 1, giving 2.
    /// </summary>
    public int CalcPlayDaysInARow()
    {
        if (data.visitDates.Count < 2) return 0;
        int n = 0;
        DateTime last = DateTime.Now;
        for (int i = data.visitDates.Count - 2; i >= 0;i-- )
        {
            var day = data.visitDates[i];
            var delta = last.Date - day.Date;
            if (delta.Days == 0)
            {
            }
            else if (delta.Days == 1)
            {
                last = day;
                n++;
            }   
            else break;
        }

        return n;
    }

    public bool NeedShowTimer()
    {
        // The ad-coins timer shows only while its cooldown runs and after more than one game has
        // been played.
        return GetNextCoinsForAdsTimeDelta().TotalMilliseconds > 0 && data.gamesPlayed > 1;
    }

    public void OnGiveCoinsForAds()
    {
        // Starts a 120-minute cooldown; this is not saved here.
        data.nextCoinsForAdsTime = DateTime.Now.Add(TimeSpan.FromMinutes(120));
    }

    public TimeSpan GetNextCoinsForAdsTimeDelta()
    {
        TimeSpan time = data.nextCoinsForAdsTime - DateTime.Now;
        if (time.TotalSeconds <= 0)
        {
            return TimeSpan.Zero;
        }
        else
        {
            return time;
        }
    }

    public void UnlockChallenge(int challengeId)
    {
        if (!data.unlockedChallenges.Contains(challengeId))
        {
            data.unlockedChallenges.Add(challengeId);
        }
        // Unlocking a challenge clears the failure streak that OnEndChallengeGame builds. None of
        // this is saved here.
        data.currentChallengeFailedCount = 0;

        WasChallengeUnlock = true;
    }

    public void ResetWasChallengeUnlock()
    {
        WasChallengeUnlock = false;
    }


    public bool CanShowEndlessGameInterstital()
    {
        // True on every INTERSTITIALS_FREQUENCY-th game but not at 0 games; with a frequency of 3,
        // that is games 3, 6, 9 and so on.
        return GetGameplays() % Constants.INTERSTITIALS_FREQUENCY == 0 && GetGameplays() != 0;
    }

    public bool CanShowChallengesInterstitial()
    {
        // Counts wins rather than games, and never fires before the first win.
        return data.challengeGamesWon > 0 && data.challengeGamesWon % Constants.CHALLENGES_INTERSTITIALS_FREQUENCY == 0;
    }
}
