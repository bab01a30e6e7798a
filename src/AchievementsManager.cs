/*
 * Keeps ten built-in achievements (five score thresholds, five character-unlock counts) in a
 * lazily created shared instance and passes game events on to Unity's Social API. Init starts
 * local user authentication. ReportAchievementAction feeds an action to every achievement and
 * reports completed ones as fully progressed, while ReportScore posts to a single leaderboard.
 * Several calls check Application.platform, so on other platforms achievement tracking does
 * nothing.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;


public class AchievementsManager
{
    static private AchievementsManager g_instance;
    private readonly List<AchievementBase> allAchievementsCommon = new List<AchievementBase>();

    public AchievementsManager()
    {
        allAchievementsCommon.Add(new AchievementScore("ACHIEVEMENT_ID_01", 30));
        allAchievementsCommon.Add(new AchievementScore("ACHIEVEMENT_ID_02", 40));
        allAchievementsCommon.Add(new AchievementScore("ACHIEVEMENT_ID_03", 50));
        allAchievementsCommon.Add(new AchievementScore("ACHIEVEMENT_ID_04", 85));
        allAchievementsCommon.Add(new AchievementScore("ACHIEVEMENT_ID_05", 100));
        allAchievementsCommon.Add(new AchievementUnlockCharacter("ACHIEVEMENT_ID_06", 1));
        allAchievementsCommon.Add(new AchievementUnlockCharacter("ACHIEVEMENT_ID_07", 3));
        allAchievementsCommon.Add(new AchievementUnlockCharacter("ACHIEVEMENT_ID_08", 5));
        allAchievementsCommon.Add(new AchievementUnlockCharacter("ACHIEVEMENT_ID_09", 10));
        allAchievementsCommon.Add(new AchievementUnlockCharacter("ACHIEVEMENT_ID_10", 20));
    }

    /// <summary>
    /// Creates the shared instance on the first call; later calls return the same object along with
    /// its completion flags.
    /// </summary>
    static public AchievementsManager GetInstance()
    {
        if (g_instance == null)
        {
            g_instance = new AchievementsManager();
        }
        return g_instance;
    }

    public void Init()
    {
        try
        {
            // The authentication result goes to OnAuthenticate; an exception thrown by the Social
            // platform is caught and logged rather than propagated.
            Social.localUser.Authenticate(OnAuthenticate);
        }
        catch (Exception e)    
        {
            Debug.Log("exception during initilialization: " + e.Message);
        }
    }
    
    private void OnAuthenticate(bool success)
    {
    }

    private void ReportAchievement(string name)
    {
        if (Application.platform != RuntimePlatform.WindowsPlayer)
        {
            // Reports 100 percent progress, which marks the achievement as completed on the
            // service; no callback is passed, so the outcome is not checked.
            Social.ReportProgress(name, 100, null);
        }
    }


    public void ReportScore(int score)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.Android)
        {
            Social.ReportScore(score, "LEADERBOARD_ID", null);
        }
    }

    public void ShowLeaderboardsUI()
    {
        if (Application.platform != RuntimePlatform.WindowsPlayer)
        {
            Social.ShowLeaderboardUI();
        }
    }

    public void ShowAchievementsUI()
    {
        Social.ShowAchievementsUI();
            
    }

    public void ReportAchievementAction(AchievementActions action, int data)
    {
        // Starts empty, so on platforms other than iPhone and Android the loop below does nothing.
        List<AchievementBase> allAchievements = new List<AchievementBase>();
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
           Application.platform == RuntimePlatform.Android)
        {
            allAchievements = allAchievementsCommon;
        }

        for (int i = 0; i < allAchievements.Count; ++i)
        {
            var achievement = allAchievements[i];
            // Completed achievements skip evaluation but still reach the second check, so they are
            // reported again on every call. For example, REPORT_SCORE with 45 completes IDs 01 and
            // 02 (thresholds 30 and 40) but not 03 (threshold 50).
            if (!achievement.IsCompleted())
            {
                achievement.ReportAchievementAction(action, data);
            }
            if (achievement.IsCompleted())
            {
                ReportAchievement(achievement.GetName());
            }
        }
    }
}
