/*
 * Starts AppsFlyer attribution with the app's key, as StartUp does in the editor.
 */
using UnityEngine;

public static class AppsFlyerStart
{
    public const string APPSFLYER_KEY = "YOUR_APPSFLYER_DEV_KEY_HERE";

    public static void Setup()
    {
        AppsFlyer.setAppsFlyerKey(APPSFLYER_KEY);
        Debug.Log("AppsFlyerId = " + AppsFlyer.getAppsFlyerId());
    }
}
