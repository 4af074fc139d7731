// Stand-in for Google Play Games sign-in and achievements (a sign-in service, not rebuilt here):
// sign-in always answers not signed in, and every achievement report answers failure.
using System;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        /// <summary>Makes it the platform for sign-in; nothing to set up here.</summary>
        public static void Activate()
        {
        }

        public bool IsAuthenticated() => false;

        public void Authenticate(Action<bool> callback) => callback(false);

        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback(false);

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) => callback(false);
    }
}
