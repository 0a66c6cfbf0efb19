using System.Linq;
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
        if (successAuth) Social.ShowLeaderboardUI();
    }

    public static void ReportScoreNormal(long score)
    {
        if (successAuth) Social.ReportScore(score, NormalLeaderboard, ok => Debug.Log("[ranking] score " + score + " reported: " + ok));
    }

    /// <summary>Hands the handler the achievements at least minPercent complete (0: all).</summary>
    public static void LoadAchievements(LoadAchievementsHandler handler, int minPercent)
    {
        if (!successAuth || handler == null) return;
        Social.LoadAchievements(all => handler(all.Where(a => a.percentCompleted >= minPercent).Select(a => a.id).ToArray()));
    }

    /// <summary>The achievement is reached: reported complete.</summary>
    public static void ReportAchievementScore(string achievementId)
    {
        ReportAchievementLevelUp(achievementId, 100.0);
    }

    public static void ReportAchievementLevelUp(string achievementId, double percent)
    {
        if (successAuth) Social.ReportProgress(achievementId, percent, ok => Debug.Log("[ranking] achievement " + achievementId + " at " + percent + "%: " + ok));
    }

    public static void ShowAchievementsUI()
    {
        if (successAuth) Social.ShowAchievementsUI();
    }
}
