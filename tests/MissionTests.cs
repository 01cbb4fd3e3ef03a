/*
 * Checks daily missions: collecting the rewards of completed missions through the overlay, a
 * refresh when the next day arrives, and how match statistics advance each mission type. The first
 * test runs against the fake server; the second builds missions from JSON and drives a manager
 * with no server at all.
 */
using System.Linq;
using SimpleJSON;
using UnityEngine;
using Xunit;

public class MissionTests
{
    [Fact]
    public void CompletedMissionsAreCollectedForTheirCoinsAndCardThenTheNextDayIsAwaited()
    {
        World.Login();
        GameServer.Account account = World.Account();
        // Every server mission is completed before the reload so home shows its rewards as ready.
        account.missions.ForEach(m => m.quantity = m.quantity_required);
        // Type 1 rewards are coins, summed; exactly one mission must have reward type 3, whose
        // reward_quantity is used as a card id, otherwise Single throws.
        int rewardCoins = account.missions.Where(m => m.reward_type == 1).Sum(m => m.reward_quantity);
        int rewardCard = account.missions.Single(m => m.reward_type == 3).reward_quantity;
        World.ReloadAtHome();
        // A card the user does not own yet counts as 0 copies.
        int coins = User.instance.coins, copies = User.instance.hasCard(rewardCard) ? User.instance.GetCard(rewardCard).counter : 0;

        Host.Commands.Tap("HomeParent/CoinBar(Clone)/DailyRewardsReady");
        Assert.True(DailyRewardOverlayController.instance.RecogerBlock.activeInHierarchy);
        Host.Commands.Tap("CollectRewardButton");
        World.Run(0.5f);

        Assert.Equal(coins + rewardCoins, User.instance.coins);
        Assert.Equal(copies + 1, User.instance.GetCard(rewardCard).counter);
        Assert.Equal(User.instance.coins, account.coins);
        Assert.True(User.instance.dailyRewardsData.IsWaiting());
        Host.Commands.Tap("HomeParent/CoinBar(Clone)/DailyRewardsWaiting");
        Assert.True(DailyRewardOverlayController.instance.WaitingBlock.activeInHierarchy);

        int asked = 0;
        var getData = GameServer.Program.Handlers["DailyRewards/getData"];
        // The handler is wrapped to count calls and restored in finally so later tests get the
        // original.
        GameServer.Program.Handlers["DailyRewards/getData"] = r => { asked++; return getData(r); };
        try
        {
            User.instance.dailyRewardsData.nextDay = System.DateTime.Now;   // the next day comes while the overlay is open
            World.Run(1f);
        }
        finally
        {
            GameServer.Program.Handlers["DailyRewards/getData"] = getData;
        }
        // Exactly one data request is made when the next day arrives, and the overlay stays on the
        // waiting block.
        Assert.Equal(1, asked);
        Assert.True(DailyRewardOverlayController.instance.WaitingBlock.activeInHierarchy);
    }

    static DailyRewardMission Mission(int type, int required)
    {
        // Builds a mission of the given type and required quantity, each rewarding 10 coins.
        return new DailyRewardMission(JSON.Parse("{\"type\": " + type + ", \"quantity_required\": " + required + ", \"reward\": {\"type\": 1, \"quantity\": 10}}"));
    }

    [Fact]
    public void AMatchMovesTheMissionsItFits()
    {
        Config.areDailyRewardsOpen = true;
        var missions = new DailyRewardsManager(null);
        missions.missions.AddRange(new[] { Mission(1, 2), Mission(4, 3), Mission(5, 1), Mission(9, 10), Mission(12, 5), Mission(13, 3), Mission(2, 1) });
        var win = new DailyRewardsManager.MatchStatisticsForRewards { localScore = 4, awayScore = 2, doubleFlips = 1 };
        var draw = new DailyRewardsManager.MatchStatisticsForRewards { localScore = 3, awayScore = 3, doubleFlips = 2 };

        missions.ProgressMissions(win);
        missions.ProgressMissions(draw);

        // After a 4-2 win with 1 double flip and a 3-3 draw with 2, type 9 holds 4 + 3 = 7, the
        // sum of local scores, and type 12 holds 1 + 2 = 3, the sum of double flips.
        Assert.Equal(new[] { 1, 0, 1, 7, 3, 3, 0 }, missions.missions.Select(m => m.quantity));
        // Only the missions that reached their required quantity are marked complete.
        Assert.Equal(new[] { false, false, true, false, false, true, false }, missions.missions.Select(m => m.completa));
        Assert.True(missions.AnyJustDone());
    }
}
