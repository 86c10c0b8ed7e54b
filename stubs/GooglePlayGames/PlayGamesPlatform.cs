// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi). No service is reached:
// the local user signs in at once when asked, and the leaderboards are kept in memory and printed to
// the screen when shown.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;
        public static bool DebugLogEnabled;
        private readonly LocalUser user = new LocalUser();
        private readonly SortedDictionary<string, long> scores = new SortedDictionary<string, long>();

        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                // Succeeds at once with no prompt; the real plugin signs in through Google Play
                // services and can fail.
                authenticated = true;
                callback(true);
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (instance == null) instance = new PlayGamesPlatform();
        }

        /// <summary>Makes the platform Social.Active.</summary>
        public static PlayGamesPlatform Activate()
        {
            InitializeInstance(null);
            Social.Active = instance;
            return instance;
        }

        public ILocalUser localUser => user;

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            // Keeps the last score reported, even a lower one, whereas the real service keeps the
            // player's best.
            if (user.authenticated) scores[board] = score;
            callback(user.authenticated);
        }

        public void ShowLeaderboardUI() => ShowLeaderboardUI(null);

        public void ShowLeaderboardUI(string board)
        {
            Console.WriteLine("Leaderboard" + (board == null ? "s" : " " + board) + ":");
            foreach (KeyValuePair<string, long> score in scores)
                if (board == null || board == score.Key) Console.WriteLine("  " + score.Key + " " + score.Value);
        }

        public void SignOut() => user.authenticated = false;
    }
}
