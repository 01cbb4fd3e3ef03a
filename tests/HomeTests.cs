/*
 * Exercises the home scene through the fake server: a season rollover that pays its reward and
 * places the user by stars, the order of home pop-ups over repeated checks, and the local
 * notifications scheduled from the season dates. Each test logs in, edits the server account or
 * the local User, reloads home, then taps controls and advances simulated time with World.Run.
 * Most checks compare the local User with the server Account afterwards, so a result that is shown
 * but never stored fails.
 */
using System;
using System.Linq;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

public class HomeTests
{
    [Fact]
    public void ATurnedSeasonPaysItsRewardAndStartsInTheDivisionItsStarsReach()
    {
        World.Login();
        // Moving the registration date back by a full season length plus a minute gives an account
        // older than one season when home reloads.
        World.Account().register_date -= GameServer.Season.Length + 60;
        World.Account().max_league = 12;                                  // 8 stars, 450 coins
        World.ReloadAtHome();
        int coins = User.instance.coins;

        // The reward panel is opened and its three balls tapped before the season can be
        // continued.
        foreach (string tap in new[] { "OpenRewardsButton", "Ball1", "Ball2", "Ball3" }) Host.Commands.Tap(tap);
        World.Run(1f);
        Host.Commands.Tap("ContinueSeasonButton");
        World.Run(2f);
        // The 8 stars are counted down from division 20, three stars per division, so the new
        // division reads 18.
        Assert.Equal("18", GameObject.Find("NewDivision").GetComponent<UnityEngine.UI.Text>().text);
        Host.Commands.Tap("StartSeasonButton");
        World.Run(1f);

        Assert.Equal(coins + 450, User.instance.coins);
        Assert.Equal(18, User.instance.league);
        Assert.Equal(2, User.instance.stars);                       // 3 stars leave 20, 3 leave 19, 2 left in 18
        // The server account must hold the same coins, league and stars, proving the reward was
        // persisted and not only displayed.
        Assert.Equal(new[] { World.Account().coins, World.Account().league, World.Account().stars }, new[] { User.instance.coins, User.instance.league, User.instance.stars });
    }

    [Fact]
    public void HomePopUpsComeInTheirOrder()
    {
        World.Login();
        PlayerPrefs.SetInt("openPackRecently", 1);
        World.ReloadAtHome();
        Home home = Home.instance;
        // The flag is set again after the reload so the first check still sees packs to open,
        // whatever the reload did with it.
        PlayerPrefs.SetInt("openPackRecently", 1);
        var shown = new System.Collections.Generic.List<string>();
        for (int i = 0; i < 5; i++)
        {
            // Both pop-ups are hidden before every check so each entry records only what that
            // single call opened.
            home.popupFacebook.SetActive(false);
            home.popupObject.SetActive(false);
            home.CheckPopUpMessage();
            shown.Add(home.popupFacebook.activeSelf ? "facebook" : home.popupObject.activeSelf ? home.popupText.text : "none");
        }
        // Each message appears once and in this order; after three calls nothing is left to show.
        Assert.Equal(new[] { "You have packs to open!", "You have coins to buy a pack!", "Add your new players to your line-up", "none", "none" }, shown);
    }

    [Fact]
    public void LocalNotificationsAreScheduledFromTheSeasonDates()
    {
        World.Login();
        GameServer.Account account = World.Account();
        World.ReloadAtHome();
        // Seconds since the Unix epoch, the unit the User season fields are set in below.
        double now = (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
        User.instance.registerDate = now - 5 * 86400;                // an account of five days
        User.instance.season_start = now - 2 * 86400;                // two days into the season
        User.instance.season_end = User.instance.season_start + 28 * 86400;
        User.instance.season_next = User.instance.season_end + 3600;

        PushServiceManager.instance.LocalPushesSchedeule();

        // Fire dates become whole hours from now, so the small delay between scheduling and
        // reading rounds away.
        var hours = NPBinding.NotificationService.Scheduled.Select(n => (int)Math.Round((n.FireDate - DateTime.Now).TotalHours)).ToList();
        Assert.Contains(48, hours);                                  // two days on
        Assert.Contains(3 * 24 - 3, hours);                          // five days into the season, less three hours
        Assert.Contains(16 * 24 - 3, hours);                         // ten days before its end, less three hours
        Assert.Contains(24, hours);                                  // the offer, which has more than a day left
        Assert.Equal(15, NPBinding.NotificationService.Scheduled.Count);
    }
}
