/*
 * Wraps Unity's Social API for one leaderboard and the game's achievements. A static flag holds
 * the latest sign-in result: Auth passes SetSuccessAuth as the Authenticate callback, and each
 * report, load or screen call checks that flag first and returns quietly while it is false. Report
 * callbacks only log the platform's success value. LoadAchievements keeps the caller's handler and
 * threshold in a small request object, and that object's method becomes the load callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Leaderboards and achievements through Unity's Social API. Reports and the platform's screens
/// wait for a successful sign-in (Auth, or SetSuccessAuth from Lua).
/// </summary>
public class RankingUtility
{
    /// <summary>Receives the ids of the loaded achievements.</summary>
    public delegate void LoadAchievementsHandler(string[] achievementIds);

    public const string NormalLeaderboard = "normal";
    /// <summary>
    /// Only SetSuccessAuth writes this, so a later failed sign-in sets it back to false and blocks
    /// the calls again.
    /// </summary>
    static bool successAuth;

    public static void Auth()
    {
        Social.localUser.Authenticate(SetSuccessAuth);
    }

    public static void SetSuccessAuth(bool success)
    {
        successAuth = success;
        Debug.Log("[ranking] signed in: " + success);
    }

    public static void ShowLeaderboardUI()
    {
        if (successAuth)
        {
            Social.ShowLeaderboardUI();
        }
    }

    public static void ReportScoreNormal(long score)
    {
        if (successAuth)
        {
            Social.ReportScore(score, NormalLeaderboard, OnScoreReported);
        }
    }

    static void OnScoreReported(bool success)
    {
        Debug.Log("[ranking] score reported: " + success);
    }

    /// <summary>Hands the handler the achievements at least minPercent complete (0: all).</summary>
    public static void LoadAchievements(LoadAchievementsHandler handler, int minPercent)
    {
        // A null handler would fail inside the load callback, so nothing is requested for it.
        if (!successAuth || handler == null)
        {
            return;
        }
        // Each call gets its own request object, so loads that overlap keep their own handler and
        // threshold.
        AchievementsRequest request = new AchievementsRequest();
        request.handler = handler;
        request.minPercent = minPercent;
        Social.LoadAchievements(request.OnLoaded);
    }

    class AchievementsRequest
    {
        public LoadAchievementsHandler handler;
        public int minPercent;

        public void OnLoaded(IAchievement[] all)
        {
            List<string> ids = new List<string>();
            foreach (IAchievement a in all)
            {
                // Example: with minPercent 50, an achievement at 49.5 percent is left out and one
                // at 50 is kept; minPercent 0 keeps every achievement with non-negative progress.
                if (a.percentCompleted >= minPercent)
                {
                    ids.Add(a.id);
                }
            }
            handler(ids.ToArray());
        }
    }

    /// <summary>The achievement is reached: reported complete.</summary>
    public static void ReportAchievementScore(string achievementId)
    {
        // 100.0 is full completion on ReportProgress's percent scale.
        ReportAchievementLevelUp(achievementId, 100.0);
    }

    public static void ReportAchievementLevelUp(string achievementId, double percent)
    {
        if (successAuth)
        {
            Social.ReportProgress(achievementId, percent, OnProgressReported);
        }
    }

    static void OnProgressReported(bool success)
    {
        Debug.Log("[ranking] achievement reported: " + success);
    }

    public static void ShowAchievementsUI()
    {
        if (successAuth)
        {
            Social.ShowAchievementsUI();
        }
    }
}
