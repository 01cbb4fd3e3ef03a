/*
 * Shows a rewarded video through the Fyber plugin. It listens for ad availability while enabled
 * and tries to play as soon as it is enabled. Only rewarded-video ads are stored, and each one is
 * started once and then cleared.
 */
using UnityEngine;
using FyberPlugin;
using UnityEngine.UI;

public class videoPrueba : MonoBehaviour
{

    void Start()
    {

    }
    void Update()
    {

    }

    private void OnEnable ()
    {
        FyberCallback.AdAvailable += OnAdAvailable;
        Debug.Log ("************VA VIDEO*************");
        // This plays only if an ad was stored earlier; an ad that arrives later waits for the next
        // ShowVideo call.
        ShowVideo ();
    }

    private void OnDisable ()
    {
        FyberCallback.AdAvailable -= OnAdAvailable;
        Debug.Log("************NO VA VIDEO*************");
    }

    // Keeps the last rewarded video ad that became available.
	private Ad rewardedVideoAd;
    private void OnAdAvailable (Ad ad)
    {
        switch (ad.AdFormat) {
        case AdFormat.REWARDED_VIDEO:
            rewardedVideoAd = ad;
            break;
	}
    }

	// Shows the rewarded video ad, if one is available.
    public void ShowVideo()
    {
        if (rewardedVideoAd != null) {
            Debug.Log ("************REPRODUCCION*************");
            rewardedVideoAd.Start();
            rewardedVideoAd = null;
        }
    }

}
