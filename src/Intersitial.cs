/*
 * The full-screen ad between screens. No ad network is linked into this build: an interstitial is
 * never shown, and DisableAdvertisement turns them off for good.
 */
public static class Intersitial
{
    public static bool disabled;

    public static void DisableAdvertisement()
    {
        disabled = true;
    }
}
