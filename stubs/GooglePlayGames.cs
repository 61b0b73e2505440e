// Stand-in for Google Play Games (GooglePlayGames): a signed-in player, the best score per
// leaderboard, and the leaderboard and achievements screens printed.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame { }

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance { get; private set; }
        Dictionary<string, long> best = new Dictionary<string, long>();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { Instance = new PlayGamesPlatform(); }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Console.WriteLine("play games: signed in");
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!authenticated) { callback(false); return; }
            best.TryGetValue(board, out var old);
            best[board] = Math.Max(old, score);
            Console.WriteLine("play games: score " + score + " reported to " + board);
            callback(true);
        }

        public void ShowLeaderboardUI(string board)
        {
            best.TryGetValue(board, out var score);
            Console.WriteLine("play games: leaderboard " + board + " shown, your best " + score);
        }

        public void ShowAchievementsUI() { Console.WriteLine("play games: achievements shown"); }
    }
}
