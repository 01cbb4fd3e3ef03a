/*
 * Drives the collection screens through taps on named objects and checks the account that the game
 * server keeps: a line-up is saved only with 16 cards, the line-up album pages back to its first
 * page, and selling repeated cards pays the total that was shown.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CollectionTests
{
    [Fact]
    public void ASwappedLineupIsSavedOnlyWithSixteenCards()
    {
        World.Login();
        // Takes the first catalogue card the account does not own, so that adding it gives the
        // album a card outside the line-up.
        int extra = GameServer.Catalogue.Cards.Select(c => GameServer.Catalogue.Int(c["id"])).First(id => World.Account().Card(id) == null);
        World.Account().AddCard(extra, false);
        World.ReloadAtHome();
        Home.instance.LoadSelection();
        World.Run(0.5f);
        // Takes the card in the first line-up slot; tapping Slot1 takes it out, and it must stay
        // in the saved line-up until a full line-up is saved.
        int removed = Object.FindObjectOfType<albumController>().lineUpCards[0].data.Id;

        Host.Commands.Tap("Slot1");
        Host.Commands.Tap("SaveLineupButton");                   // 15 cards: refused, nothing sent
        Assert.Equal("Your line-up must have 16 players", UIOverlayPRINOTRA.instance.message.text);
        Assert.Contains(removed, World.Account().line_up);

        GameObject extraCard = Object.FindObjectOfType<albumController>().pageCards.First(c => c.activeSelf && c.GetComponent<CardUI>().getCardData().Id == extra);
        Host.Commands.Tap(extraCard.name);
        Host.Commands.Tap("SaveLineupButton");
        Assert.True(Home.instance.IsHomeSection());
        Assert.Contains(extra, World.Account().line_up);
        Assert.DoesNotContain(removed, World.Account().line_up);
        Assert.Equal(16, World.Account().line_up.Count);
    }

    [Fact]
    public void TheLineupAlbumOpenedAgainPagesBackToTheFirstPagesCards()
    {
        World.Login();
        // Nineteen extra cards give the album more than one page, which the paging below needs.
        foreach (int id in GameServer.Catalogue.Cards.Select(c => GameServer.Catalogue.Int(c["id"])).Where(id => World.Account().Card(id) == null).Take(19).ToList())
            World.Account().AddCard(id, false);
        World.ReloadAtHome();
        Home.instance.LoadSelection();
        World.Run(0.5f);
        albumController album = Object.FindObjectOfType<albumController>();
        var firstPage = album.pageCards.Select(c => c.GetComponent<CardUI>().getCardData().Id).ToList();
        Host.Commands.Tap("NextPageButton");
        World.Run(2f);
        Host.Commands.Tap("SaveLineupButton");
        Home.instance.LoadSelection();
        World.Run(1f);
        // Two pages forward and then two back should return to the first page.
        foreach (string button in new[] { "NextPageButton", "NextPageButton", "PreviousPageButton", "PreviousPageButton" })
        {
            Host.Commands.Tap(button);
            World.Run(2f);
        }

        var panels = new[] { album.albumPanel, album.prevAlbumPanel, album.nextAlbumPanel };
        var cards = new[] { album.pageCards, album.prevPageCards, album.nextPageCards };
        // The three panels take turns as the visible page, so the shown one is the panel whose x
        // lies within 1 of the central position.
        int shown = System.Array.FindIndex(panels, p => Mathf.Abs(p.transform.position.x - album.centralPosition.position.x) < 1);
        Assert.Equal("1 / 4", album.paginationText.text);
        Assert.Equal(firstPage, cards[shown].Select(c => c.GetComponent<CardUI>().getCardData().Id));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void SellingRepeatedCardsPaysTheTotalShownMythicCardsIncluded(bool otherRepeats)
    {
        World.Login();
        int mythic = GameServer.Catalogue.Cards.Where(c => GameServer.Catalogue.Int(c["rarity"]) == 5).Select(c => GameServer.Catalogue.Int(c["id"])).First();
        World.Account().AddCard(mythic, false);
        World.Account().AddCard(mythic, false);
        if (otherRepeats) World.Account().AddCard(World.Account().line_up[0], false);
        World.ReloadAtHome();
        int coins = User.instance.coins;
        Home.instance.LoadCollection();
        World.Run(0.5f);

        Host.Commands.Tap("SellRepeatedButton");
        var overlay = Object.FindObjectOfType<UIOverlaySellRepeat>();
        int shown = int.Parse(overlay.coins.text);
        Assert.Equal("Sell all your repeated cards?", overlay.message.text);
        // The expected total is one mythic price plus, with otherRepeats, one price at the rarity
        // of the first line-up card.
        Assert.Equal(RarityDontDestroy.instance.GetPrice(RarityDontDestroy.Types.Mitica)
            + (otherRepeats ? RarityDontDestroy.instance.GetPrice((RarityDontDestroy.Types)User.instance.GetCard(World.Account().line_up[0]).Rarity) : 0), shown);
        Host.Commands.Tap("SellButton");

        Assert.Equal(coins + shown, User.instance.coins);
        Assert.Equal(User.instance.coins, World.Account().coins);
        // After the sale, every card in the collection is down to a single copy.
        Assert.All(User.instance.collection.Values, card => Assert.Equal(1, card.counter));
    }
}
