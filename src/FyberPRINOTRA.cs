/*
 * The game's use of Fyber's rewarded videos: RequestVideo loads one ahead, ShowVideo plays it and
 * calls back once it was watched to the end. DoubleCoinsCallback pays the coins of the match just
 * played once more, through the server.
 */
using System;
using FyberPlugin;
using UnityEngine;

public class FyberPRINOTRA
{
    private static FyberPRINOTRA _instance;

    public static FyberPRINOTRA instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FyberPRINOTRA();
            }
            return _instance;
        }
    }

    private Ad rewardedVideo;
    private Action pendingCallback;
    private bool showWhenAvailable;

    private FyberPRINOTRA()
    {
        FyberCallback.AdAvailable += OnAdAvailable;
        FyberCallback.AdFinished += OnAdFinished;
    }

    /// <summary>
    /// Loads a rewarded video ahead, if none is ready.
    /// </summary>
    public void RequestVideo(bool preload)
    {
        if (rewardedVideo != null)
        {
            return;
        }
        RewardedVideoRequester.Create().Request();
    }

    public void ShowVideo(Action onWatched)
    {
        pendingCallback = onWatched;
        if (rewardedVideo == null)
        {
            showWhenAvailable = true;
            RequestVideo(true);
            return;
        }
        Ad video = rewardedVideo;
        rewardedVideo = null;
        video.Start();
    }

    private void OnAdAvailable(Ad ad)
    {
        if (ad.AdFormat != AdFormat.REWARDED_VIDEO)
        {
            return;
        }
        rewardedVideo = ad;
        if (showWhenAvailable)
        {
            showWhenAvailable = false;
            ShowVideo(pendingCallback);
        }
    }

    private void OnAdFinished(AdResult result)
    {
        Action callback = pendingCallback;
        pendingCallback = null;
        if (result.Status == AdStatus.OK && result.Message == "CLOSE_FINISHED" && callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// The coins of the match just played: its flips, and the win or draw bonus.
    /// </summary>
    public static void DoubleCoinsCallback()
    {
        GameManager gm = GameManager.instance;
        int flips = gm.userPlayer.getScore();
        int coins = flips * Config.coinsFlip;
        if (flips > gm.remotePlayer.getScore())
        {
            coins += Config.coinsWin;
        }
        else if (flips == gm.remotePlayer.getScore())
        {
            coins += Config.coinsDraw;
        }
        Services.instance.SendVideoSeen(coins);
    }
}
