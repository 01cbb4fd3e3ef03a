/*
 * Holds game-wide tuning values as static fields and fills them from the server's configuration
 * JSON in Init. Init parses the core values first. It then hands the same node to push
 * notifications, the tutorial check, tournament setup, card sell prices and advertising, and
 * finally builds the special-match rules. The values read with Int32.Parse throw when an entry is
 * not numeric, so one bad entry stops every step that comes after it.
 */
using System;
using SimpleJSON;
using UnityEngine;

public static class Config
{

    public const int NUM_PLAYERS_IN_LINE_UP = 16;

    public static int coinsWin;

    public static int coinsDraw;

    public static int coinsFlip;

    /// <summary>
    /// Keeps the value 1 until Init replaces it with config_videos_prob.
    /// </summary>
    public static int probabilidadDobleCoins = 1;

    public static int matchMakingDivision;

    public static int packPrice;

    public static int premiumPackPrice;

    public static bool areDailyRewardsOpen;

    public static string ultimaActualizacion;

    public static SpecialMatchConfig specialMatchConfig;

    public static int tournamentMinLeague;

    public static int tournamentRegisterPrice;

    public static int percTipsApear;

    public static int mostrarRate;

    public static int diasRate;

    public static void Init(JSONNode data)
    {
        coinsWin = Int32.Parse(data["config_coins_win"].Value);
        coinsDraw = Int32.Parse(data["config_coins_draw"].Value);
        coinsFlip = Int32.Parse(data["config_coins_flip"].Value);
        packPrice = Int32.Parse(data["config_pack_price"].Value);
        premiumPackPrice = Int32.Parse(data["config_premium_pack_price"].Value);
        areDailyRewardsOpen = data["are_daily_rewards_open"].AsBool;
        matchMakingDivision = Int32.Parse(data["config_match_making_division"].Value);
        // Read through an explicit string cast instead of .Value.
        probabilidadDobleCoins = Int32.Parse((string)data["config_videos_prob"]);
        mostrarRate = Int32.Parse(data["config_account_allow_display"].Value);
        diasRate = Int32.Parse(data["config_max_days_without_rate"].Value);
        // Set in code rather than taken from the server data.
        percTipsApear = 50;

        PushServiceManager.instance.InitPushes(data);
        ConfigTutorial(data);
        ConfigTournament(data);
        ConfigureRarityPrices(data);
        AdvertisementManager.ConfigAdvertisement(data);

        // SpecialMatchConfig keeps its field defaults when it receives null.
        specialMatchConfig = new SpecialMatchConfig(data["config_special_rules"]);

    }


    /// <summary>
    /// Maps the six sell-price keys, numbered 1 to 6, to the rarity types in ascending order; these
    /// are the prices that card selling later looks up by rarity.
    /// </summary>
    private static void ConfigureRarityPrices(JSONNode data) {
        var rareManager = RarityDontDestroy.instance;

        rareManager.SetPrice(RarityDontDestroy.Types.Pro, data["config_sell_card1"].AsInt);
        rareManager.SetPrice(RarityDontDestroy.Types.Star, data["config_sell_card2"].AsInt);
        rareManager.SetPrice(RarityDontDestroy.Types.Superstar, data["config_sell_card3"].AsInt);
        rareManager.SetPrice(RarityDontDestroy.Types.Legend, data["config_sell_card4"].AsInt);
        rareManager.SetPrice(RarityDontDestroy.Types.Mitica, data["config_sell_card5"].AsInt);
        rareManager.SetPrice(RarityDontDestroy.Types.SuperMitica, data["config_sell_card6"].AsInt);
    }

    /// <summary>
    /// A missing key leaves the tutorial state unchanged. A value of 1 keeps the tutorial, and any
    /// other number marks it as finished for the user.
    /// </summary>
    private static void ConfigTutorial(JSONNode data)
    {
        if (data["config_tutorial_active"] == null)
        {
            return;
        }
        bool tutorialActive = Int32.Parse(data["config_tutorial_active"].Value) == 1;
        if (tutorialActive)
        {
            return;
        }
        User.instance.SetHasTutorialFinish();
    }

    /// <summary>
    /// The reward list is cleared before the three rewards are added, so calling Init again does
    /// not pile up entries; each reward type is an integer cast to RewardTypes.
    /// </summary>
    private static void ConfigTournament(JSONNode data)
    {
        tournamentRegisterPrice = Int32.Parse(data["config_tournament_price"].Value);
        tournamentMinLeague = Int32.Parse(data["config_tournament_minLeague"].Value);

        Tournament.GetRewardList().Clear();
        Tournament.AddReward((RewardTypes)data["config_tournament_type_rewards_1"].AsInt, data["config_tournament_rewards_1"].AsInt);
        Tournament.AddReward((RewardTypes)data["config_tournament_type_rewards_2"].AsInt, data["config_tournament_rewards_2"].AsInt);
        Tournament.AddReward((RewardTypes)data["config_tournament_type_rewards_3"].AsInt, data["config_tournament_rewards_3"].AsInt);

    }
}
