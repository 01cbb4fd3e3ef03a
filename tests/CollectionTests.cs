using System.Linq;
using UnityEngine;
using Xunit;

public class CollectionTests
{
    static GameServer.Account Account()
    {
        return GameServer.Accounts.All.Single(a => a.id == User.instance.id);
    }

    /// <summary>The player at Home, after the server's account data was loaded again.</summary>
    static void ReloadAtHome()
    {
        PlayerPrefs.SetInt("primerSobre", 1);
        Services.instance.getData();
        Assert.True(World.RunUntil(() => World.Scene == "Home", 3));
        World.Run(1f);
    }

    [Fact]
    public void ASwappedLineupIsSavedOnlyWithSixteenCards()
    {
        World.Login();
        int extra = GameServer.Catalogue.Cards.Select(c => GameServer.Catalogue.Int(c["id"])).First(id => Account().Card(id) == null);
        Account().AddCard(extra, false);
        ReloadAtHome();
        Home.instance.LoadSelection();
        World.Run(0.5f);
        int removed = Object.FindObjectOfType<albumController>().lineUpCards[0].data.Id;

        Host.Commands.Tap("Slot1");
        Host.Commands.Tap("SaveLineupButton");                   // 15 cards: refused, nothing sent
        Assert.Equal("Your line-up must have 16 players", UIOverlayPRINOTRA.instance.message.text);
        Assert.Contains(removed, Account().line_up);

        GameObject extraCard = Object.FindObjectOfType<albumController>().pageCards.First(c => c.activeSelf && c.GetComponent<CardUI>().getCardData().Id == extra);
        Host.Commands.Tap(extraCard.name);
        Host.Commands.Tap("SaveLineupButton");
        Assert.True(Home.instance.IsHomeSection());
        Assert.Contains(extra, Account().line_up);
        Assert.DoesNotContain(removed, Account().line_up);
        Assert.Equal(16, Account().line_up.Count);
    }

    [Fact]
    public void SellingRepeatedCardsPaysTheTotalShownMythicCardsIncluded()
    {
        World.Login();
        int mythic = GameServer.Catalogue.Cards.Where(c => GameServer.Catalogue.Int(c["rarity"]) == 5).Select(c => GameServer.Catalogue.Int(c["id"])).First();
        Account().AddCard(mythic, false);
        Account().AddCard(mythic, false);
        Account().AddCard(Account().line_up[0], false);
        ReloadAtHome();
        int coins = User.instance.coins;
        Home.instance.LoadCollection();
        World.Run(0.5f);

        Host.Commands.Tap("SellRepeatedButton");
        var overlay = Object.FindObjectOfType<UIOverlaySellRepeat>();
        int shown = int.Parse(overlay.coins.text);
        Assert.Equal(RarityDontDestroy.instance.GetPrice(RarityDontDestroy.Types.Mitica)
            + RarityDontDestroy.instance.GetPrice((RarityDontDestroy.Types)User.instance.GetCard(Account().line_up[0]).Rarity), shown);
        Host.Commands.Tap("SellButton");

        Assert.Equal(coins + shown, User.instance.coins);
        Assert.Equal(User.instance.coins, Account().coins);
        Assert.All(User.instance.collection.Values, card => Assert.Equal(1, card.counter));
    }
}
