// Stand-in for Google Play Games, not the service: sign-in always succeeds, and scores are kept in
// memory for the rest of the run.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool DebugLogEnabled;
        static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public static void Activate() => Social.Active = new PlayGamesPlatform();

        public ILocalUser localUser => this;
        public void Authenticate(Action<bool> callback) => callback(true);

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = score;
            callback(true);
        }

        public void ShowLeaderboardUI(string leaderboardId) =>
            Console.WriteLine("leaderboard " + leaderboardId + ": " + scores.GetValueOrDefault(leaderboardId));
    }
}

namespace GooglePlayGames.BasicApi { }
