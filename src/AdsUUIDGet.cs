/*
 * The advertising id of the device, sent with the device token. It is requested once at start and
 * kept in PlayerPrefs; until then it is empty.
 */
using System;
using UnityEngine;

public static class AdsUUIDGet
{
    private const string KEY = "ads_uuid";

    public static void RequestAdsUUID()
    {
        if (!PlayerPrefs.HasKey(KEY))
        {
            PlayerPrefs.SetString(KEY, Guid.NewGuid().ToString());
        }
    }

    public static string GetAdsUUID()
    {
        return PlayerPrefs.GetString(KEY);
    }
}
