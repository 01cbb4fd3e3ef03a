using System.Linq;
using UnityEngine;
using Xunit;

public class TournamentTests
{
    /// <summary>
    /// Login must come first: Account() finds the server account by User.instance.id, so it only
    /// works once registration has set that id.
    /// </summary>
    static void AtHomeInLeague(int league)
    {
        World.Login();
        World.Account().league = league;
        World.ReloadAtHome();
    }

    [Fact]
    public void APaidEntryPlaysTheFirstRoundAgainstTheBotAndTheTournamentShowsItsResult()
    {
        AtHomeInLeague(15);
        World.Account().free_tournament = false;
        User.instance.FreeTournament = false;
        int coins = User.instance.coins;

        Object.FindObjectOfType<Home>().LoadTorneo();
        Assert.True(World.RunUntil(() => PopupOverlay.instance != null, 3));
        Host.Commands.Tap("CoinsButton");
        Assert.True(World.RunUntil(() => World.Scene == "Torneo", 3));
        Assert.Equal(coins - Config.tournamentRegisterPrice, User.instance.coins);
        Assert.Equal(16, User.instance.tournamentLineUpCards.Count);
        // The wait gives the line-up time to fill, so every shown card has a name by the next
        // check.
        World.Run(3f);
        Assert.All(TournamentController.instance.lineUpCards, s => Assert.NotEqual("", s.nameText.text));

        Host.Commands.Tap("PlayButton");
        Assert.True(World.RunUntil(() => World.Scene == "Game", 2));
        GameManager gm = GameManager.instance;
        Assert.True(World.RunUntil(() => gm.gameStarted, 60));
        World.PlayToTheEnd(gm);
        Assert.True(World.RunUntil(() => Object.FindObjectOfType<FinalScreenTournament>() != null, 10));
        // The scores are read from the captured manager before BackTorneo leaves the Game scene.
        int flips = gm.userPlayer.getScore(), rival = gm.remotePlayer.getScore();
        Object.FindObjectOfType<FinalScreenTournament>().BackTorneo();
        Assert.True(World.RunUntil(() => World.Scene == "Torneo", 3));
        World.Run(1f);

        // A win moves on to semiFinals, still notPlayed; a loss stays in quarterFinals as lost; a
        // draw stays in quarterFinals, notPlayed.
        TournamentRound round = flips > rival ? TournamentRound.semiFinals : TournamentRound.quarterFinals;
        TournamentRoundStatus status = flips < rival ? TournamentRoundStatus.lost : TournamentRoundStatus.notPlayed;
        // Comparing both values as one array reports round and status together when either is
        // wrong.
        Assert.Equal(new object[] { round, status }, new object[] { Tournament.round, Tournament.roundStatus });
        // The collect-reward button appears only after a loss, and the left tick only after a win.
        Assert.Equal(flips < rival, TournamentController.instance.recogerRecompensa.gameObject.activeSelf);
        Assert.Equal(flips > rival, TournamentController.instance.ticIzquierdo.activeSelf);
    }

    /// <summary>
    /// Columns are round, roundStatus, expected wins, title, coins and packs. For example, round 2
    /// with status 2 counts 1 win and pays 1 pack, while round 3 with status 1 counts 3 wins and
    /// pays 5.
    /// </summary>
    [Theory]
    [InlineData(1, 2, 0, "Eliminated", 0, 0)]
    [InlineData(2, 2, 1, "Good tournament!", 0, 1)]
    [InlineData(3, 2, 2, "Well played!", 0, 3)]
    [InlineData(3, 1, 3, "Congratulations!", 0, 5)]
    public void TheRewardOverlayShowsAndPaysTheRoundsWon(int round, int roundStatus, int wins, string title, int coins, int packs)
    {
        AtHomeInLeague(15);
        World.Account().tournament_status = 1;
        World.Account().tournament_round = round;
        World.Account().tournament_round_status = roundStatus;
        // Baselines are taken before collecting: coins from the server account, packs from the
        // client.
        int serverCoins = World.Account().coins, pendingPacks = User.instance.pendingPacks;

        ServicesTournament.GetInstance().GetTournamentData();
        Assert.True(World.RunUntil(() => World.Scene == "Torneo", 3));
        World.Run(1f);
        Assert.Equal(wins, TournamentController.instance.GetNumWins());
        Host.Commands.Tap("CollectRewardButton");
        Host.Commands.Tap("CollectRewardButton");               // a double tap collects once
        Assert.True(World.RunUntil(() => Object.FindObjectOfType<OverlayFinalTorneo>() != null, 3));

        Assert.Equal(title, Object.FindObjectOfType<OverlayFinalTorneo>().titulo.text);
        Assert.Equal(serverCoins + coins, World.Account().coins);
        Assert.Equal(pendingPacks + packs, User.instance.pendingPacks);
        // Collecting ends the tournament on the server, so the status goes back to 0.
        Assert.Equal(0, World.Account().tournament_status);
    }

    [Fact]
    public void BelowTheLeagueThePopUpIsLockedAndAboveItAnAccountWithoutEntryIsOfferedOneThatCostsNothingOnce()
    {
        LitJson.JsonData reward = GameServer.Catalogue.Config["config_tournament_rewards_1"];
        GameServer.Catalogue.Config["config_tournament_rewards_1"] = "4";
        try
        {
            AtHomeInLeague(16);
        }
        finally
        {
            GameServer.Catalogue.Config["config_tournament_rewards_1"] = reward;
        }
        Object.FindObjectOfType<Home>().LoadTorneo();
        World.Run(1f);
        Assert.True(PopupOverlay.instance.lockedBlock.activeSelf);
        // While locked, neither the free button nor the coins button is shown.
        Assert.False(PopupOverlay.instance.btnFree.activeSelf || PopupOverlay.instance.btnCoins.gameObject.activeSelf);

        Host.Commands.Tap("CloseButton");
        // The league is raised on both the server and the client, so reopening the popup sees it
        // without a reload.
        World.Account().league = 15;
        User.instance.league = 15;
        Object.FindObjectOfType<Home>().LoadTorneo();
        World.Run(1f);
        // The popup opens over Home; the scene changes only once an entry is chosen.
        Assert.Equal("Home", World.Scene);
        Assert.True(PopupOverlay.instance.btnFree.activeSelf);
        Assert.StartsWith("4 ", PopupOverlay.instance.recompensa1.text);

        int coins = User.instance.coins;
        Host.Commands.Tap("FreeEntryButton");
        Assert.True(World.RunUntil(() => World.Scene == "Torneo", 3));
        // The free entry costs no coins and clears FreeTournament, so it is not offered again.
        Assert.Equal(coins, User.instance.coins);
        Assert.False(User.instance.FreeTournament);
    }

    [Fact]
    public void APromotionIntoTheTournamentLeagueShowsTheCongratulationsAndGoesHome()
    {
        AtHomeInLeague(16);
        World.Game();
        // Going up one division here takes league 16 into 15.
        User.instance.IncreaseDivisionLeague();
        // The button component is built by hand and given a Toggle for ActivateFacebook before
        // Continuar shows the congratulations screen.
        BtnComp share = new GameObject("WinButtons").AddComponent<BtnComp>();
        share.ActivateFacebook = share.gameObject.AddComponent<UnityEngine.UI.Toggle>();
        share.Continuar();
        Host.Commands.Tap("FinalScreenCongratulations(Clone)/HomeButton");
        Assert.True(World.RunUntil(() => World.Scene == "Home", 3));
        // After going Home the promotion is no longer reported.
        Assert.False(User.instance.JustAllowAccessTournaments());
    }
}
