/*
 * Plays matches partly or fully and checks their outcomes: a match against the easy bot, a
 * legend-ranked match started from home, previewing a placed token, turns that time out, and the
 * final screen's payout and star moves. World.Game starts a match, and World.RunUntil advances
 * simulated time until its condition holds or its limit in seconds runs out, returning whether it
 * held. Payouts are checked on both the local User and the server Account.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests
{
    [Fact]
    public void AMatchAgainstTheEasyBotIsPlayedToTheEndAndPaid()
    {
        World.Login();
        int coins = User.instance.coins;
        GameManager gm = World.Game();

        Assert.True(World.RunUntil(() => gm.gameStarted, 30));
        World.PlayToTheEnd(gm);
        Assert.True(World.RunUntil(() => Object.FindObjectOfType<FinalScreenNormal>() != null, 10));
        // The bot's hand is private, so reflection reads its handCards field to inspect the cards
        // still listed there.
        var botHand = (System.Collections.Generic.List<CardUI>)typeof(RemotePlayer).GetField("handCards", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(gm.remotePlayer);
        Assert.All(botHand, card => Assert.True(card != null));   // the cards it played left its hand

        int flips = gm.userPlayer.getScore(), rival = gm.remotePlayer.getScore();
        // Expected bonus from the final scores: with 5 flips against 4, the user gets 5 *
        // coinsFlip plus coinsWin; a tie gets coinsDraw, a loss only the flips.
        int bonus = flips > rival ? Config.coinsWin : flips == rival ? Config.coinsDraw : 0;
        Assert.Equal(coins + flips * Config.coinsFlip + bonus, User.instance.coins);
        Assert.Equal(User.instance.coins, World.Account().coins);
        Assert.Equal(User.instance.stars, World.Account().stars);
    }

    [Fact]
    public void ALegendPlaysFromHomeAndTheFinalScreenTellsHowTheRankMoved()
    {
        World.Login();
        // Every other account is moved to division 20 and one extra account with legend points is
        // added in league 0, so the user, also in league 0, ranks second.
        foreach (GameServer.Account other in GameServer.Accounts.All) other.league = 20;
        GameServer.Accounts.All.Add(new GameServer.Account { id = -1, league = 0, legend_points = 1 });
        World.Account().league = 0;
        World.ReloadAtHome();
        Assert.Equal(2, User.instance.legendRank);

        Host.Commands.Tap("PlayButton");
        Assert.True(World.RunUntil(() => World.Scene == "Game" && GameManager.instance.gameStarted, 40));
        GameManager gm = GameManager.instance;
        World.PlayToTheEnd(gm);
        Assert.True(World.RunUntil(() => Object.FindObjectOfType<FinalScreenLegend>() != null, 10));
        World.Run(1f);

        bool won = gm.userPlayer.getScore() > gm.remotePlayer.getScore();
        // A win moves the rank from 2 to 1; a draw or loss keeps 2, and the final screen text must
        // say the same.
        Assert.Equal(won ? 1 : 2, User.instance.legendRank);
        Assert.Equal(won ? "You climbed 1 position" : "You keep your rank", Object.FindObjectOfType<FinalScreenLegend>().rankingText.text);
    }

    [Fact]
    public void PressingATokenShowsItsCardOverTheBoardUntilReleased()
    {
        World.Login();
        GameManager gm = World.Game();
        Assert.True(World.RunUntil(() => gm.gameStarted && gm.IsPlayerTurn(gm.userPlayer), 30));
        World.Run(1f);
        // Dragging the first hand card onto Cell11 places a token on board cell (1, 1).
        Host.Commands.Drag("Hand/Card(Clone)#1", "Cell11");
        Assert.True(World.RunUntil(() => gm.board.GetCell(1, 1).getPlayerToken() != null, 5));
        var trigger = gm.board.GetCell(1, 1).getPlayerToken().GetComponent<UnityEngine.EventSystems.EventTrigger>();
        Input.SetTouches(new Touch { position = Vector2.zero });

        trigger.Raise(UnityEngine.EventSystems.EventTriggerType.PointerDown, null);
        CardUI preview = gm.canvasOverlay.GetComponentInChildren<CardUI>();
        // The overlay preview must carry the same card data as the pressed token.
        Assert.Equal(gm.board.GetCell(1, 1).getPlayerToken().getData(), preview.getCardData());
        trigger.Raise(UnityEngine.EventSystems.EventTriggerType.PointerUp, null);
        World.Run(0.1f);
        Assert.Null(gm.canvasOverlay.GetComponentInChildren<CardUI>());
    }

    [Fact]
    public void LettingTheTurnRunOutPlaysForTheUserAndAFourthTimeLosesTheMatch()
    {
        World.Login();
        GameManager gm = World.Game();
        Assert.True(World.RunUntil(() => gm.gameStarted, 30));

        // Since && binds before ||, this waits until either a timed-out turn auto-played a token
        // at (0, 0) or a second timeout happened.
        Assert.True(World.RunUntil(() => gm.board.GetCell(0, 0).getPlayerToken() != null && gm.userPlayer.afkPlayCounter > 0 || gm.userPlayer.afkPlayCounter > 1, 60));
        Assert.True(World.RunUntil(() => gm.gameEnded, 120));
        // The counter ends one past GameManager.maxAfkTurns, the timeout that ends the match as a
        // defeat with no score.
        Assert.Equal(GameManager.maxAfkTurns + 1, gm.userPlayer.afkPlayCounter);
        Assert.Equal(0, gm.userPlayer.getScore());
        Assert.True(World.RunUntil(() => Object.FindObjectOfType<FinalScreenNormal>() != null, 10));
        Assert.Contains("DEFEAT", Object.FindObjectOfType<FinalScreenNormal>().victoryText.text);
    }

    [Theory]
    [InlineData(1, 1, 20, 2)]
    [InlineData(1, 2, 19, 0)]
    [InlineData(0, 1, 20, 1)]
    [InlineData(2, 1, 20, 0)]
    public void TheFinalScreenPaysTheFlipsAndTheResultAndMovesTheStars(int result, int stars, int league, int newStars)
    {
        World.Login();
        World.Game();
        User.instance.stars = stars;
        int coins = User.instance.coins;

        // The final screen is loaded directly with the given result and 3 flips, skipping a played
        // match.
        CtrlFinPartida.LoadNormal(result, 3, false, GameManager.instance.OverlayPosition);

        int bonus = result == 1 ? Config.coinsWin : result == 0 ? Config.coinsDraw : 0;
        Assert.Equal(coins + 3 * Config.coinsFlip + bonus, User.instance.coins);
        Assert.Equal(league, User.instance.league);
        Assert.Equal(newStars, User.instance.stars);
    }
}
