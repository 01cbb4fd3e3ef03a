using System.Linq;
using UnityEngine;
using Xunit;

public class CollectionTests
{
    [Fact]
    public void ASwappedLineupIsSavedOnlyWithSixteenCards()
    {
        World.Login();
        int extra = GameServer.Catalogue.Cards.Select(c => GameServer.Catalogue.Int(c["id"])).First(id => World.Account().Card(id) == null);
        World.Account().AddCard(extra, false);
        World.ReloadAtHome();
        Home.instance.LoadSelection();
        World.Run(0.5f);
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
    public void SellingRepeatedCardsPaysTheTotalShownMythicCardsIncluded()
    {
        World.Login();
        int mythic = GameServer.Catalogue.Cards.Where(c => GameServer.Catalogue.Int(c["rarity"]) == 5).Select(c => GameServer.Catalogue.Int(c["id"])).First();
        World.Account().AddCard(mythic, false);
        World.Account().AddCard(mythic, false);
        World.Account().AddCard(World.Account().line_up[0], false);
        World.ReloadAtHome();
        int coins = User.instance.coins;
        Home.instance.LoadCollection();
        World.Run(0.5f);

        Host.Commands.Tap("SellRepeatedButton");
        var overlay = Object.FindObjectOfType<UIOverlaySellRepeat>();
        int shown = int.Parse(overlay.coins.text);
        Assert.Equal(RarityDontDestroy.instance.GetPrice(RarityDontDestroy.Types.Mitica)
            + RarityDontDestroy.instance.GetPrice((RarityDontDestroy.Types)User.instance.GetCard(World.Account().line_up[0]).Rarity), shown);
        Host.Commands.Tap("SellButton");

        Assert.Equal(coins + shown, User.instance.coins);
        Assert.Equal(User.instance.coins, World.Account().coins);
        Assert.All(User.instance.collection.Values, card => Assert.Equal(1, card.counter));
    }
}
