/*
 * Wraps Play Games sign-in and the two achievements. Each call logs the result its callback
 * receives.
 */
using GooglePlayGames;
using UnityEngine;

public static class GooglePlayService
{
    public const string achievement_50_crystals = "achievement_50_crystals";
    public const string achievement_unlock_all_balls = "achievement_unlock_all_balls";

    /// <summary>
    /// Signs in; the answer refreshes the settings' login status when the settings are in the scene.
    /// </summary>
    public static void Initialize()
    {
        PlayGamesPlatform.Activate();
        // The lookup runs when the answer arrives, so the settings are refreshed only if a
        // SettingsManager is active at that moment.
        PlayGamesPlatform.Instance.Authenticate(success =>
        {
            Debug.Log("Google Play sign-in: " + (success ? "signed in" : "not signed in"));
            SettingsManager settings = Object.FindObjectOfType<SettingsManager>();
            if (settings != null)
            {
                settings.CheckGoogleLogin();
            }
        });
    }

    public static void AddAchievement50Crystals()
    {
        // Progress 100.0 reports the achievement as complete.
        PlayGamesPlatform.Instance.ReportProgress(achievement_50_crystals, 100.0, success => Debug.Log("Achievement 50 crystals reported: " + success));
    }

    public static void AddAchievement_unlock_all(int steps)
    {
        // Adds steps to an incremental achievement instead of setting it.
        PlayGamesPlatform.Instance.IncrementAchievement(achievement_unlock_all_balls, steps, success => Debug.Log("Achievement unlock all balls reported: " + success));
    }
}
