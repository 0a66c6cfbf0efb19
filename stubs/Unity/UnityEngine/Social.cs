// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (the platform's sign-in,
// leaderboard and achievement service): sign-in succeeds; the local user's scores and
// achievements are kept in memory; the platform's screens print what they would show.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public string userName { get { return "player"; } }
            /// <summary>
            /// The callback runs at once, inside Authenticate. On Unity's device platforms it comes
            /// later, after the platform's sign-in.
            /// </summary>
            public void Authenticate(Action<bool> callback) { authenticated = true; callback(true); }
        }

        sealed class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
        }

        static readonly LocalUser user = new LocalUser();
        static readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
        static readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();

        public static ILocalUser localUser { get { return user; } }

        /// <summary>Keeps the best score of each leaderboard; false before sign-in.</summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated) bestScores[board] = Math.Max(score, bestScores.TryGetValue(board, out long s) ? s : long.MinValue);
            callback(user.authenticated);
        }

        public static void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            if (user.authenticated) achievements[achievementId] = new Achievement { id = achievementId, percentCompleted = progress };
            callback(user.authenticated);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback) { callback(achievements.Values.ToArray()); }

        public static void ShowLeaderboardUI()
        {
            foreach (var s in bestScores) Console.WriteLine("[social] leaderboard " + s.Key + ": " + user.userName + " " + s.Value);
        }

        public static void ShowAchievementsUI()
        {
            foreach (Achievement a in achievements.Values) Console.WriteLine("[social] achievement " + a.id + ": " + a.percentCompleted + "%");
        }
    }
}
