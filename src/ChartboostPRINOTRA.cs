/*
 * The game's Chartboost calls. No ad network is linked into this build: interstitials report no ad,
 * and "more games" opens the store page of the developer's games.
 */
using UnityEngine;

public static class ChartboostPRINOTRA
{
    public const string MORE_GAMES_URL = "http://www.studio.example/games";

    private static bool disabled;
    private static int interstitialsShown;

    public static void DisableAdvertisement()
    {
        disabled = true;
    }

    public static void ResetInterstitial()
    {
        interstitialsShown = 0;
    }

    /// <summary>
    /// Returns whether an interstitial was shown: never, as there is no ad to show.
    /// </summary>
    public static bool ShowIntersitial()
    {
        if (disabled || Intersitial.disabled)
        {
            return false;
        }
        Debug.Log("[ads] no interstitial available (" + interstitialsShown + " shown)");
        return false;
    }

    public static void ShowMoreGames()
    {
        Application.OpenURL(MORE_GAMES_URL);
    }
}
