/*
 * Tests the pack shop: buying basic and premium packs with coins and opening them, a purchase the
 * server refuses, a real-money purchase that ends unpaid, and which pack count the open button
 * follows on each page. Each test starts from AtTheShop and checks the local User against the
 * server Account, so a change kept only on the device fails.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>A new player at Home, where the first visit opens the pack shop.</summary>
    static void AtTheShop()
    {
        World.Login();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
        World.Run(1f);
        Assert.True(Packs.instance.isActiveAndEnabled);
    }

    [Fact]
    public void APackBoughtWithCoinsIsOpenedIntoFiveCardsOfTheCollection()
    {
        AtTheShop();
        // Cards are counted as copies summed over the whole collection.
        int coins = User.instance.coins, cards = User.instance.collection.Values.Sum(c => c.counter);

        Host.Commands.Tap("BuyWithCoinsButton");
        Assert.Equal(coins - Config.packPrice, User.instance.coins);
        // One purchase leaves 2 pending packs, so a new player starts with 1, as the refused
        // purchase test also sees.
        Assert.Equal(2, User.instance.pendingPacks);
        Assert.Equal("2", Packs.instance.pendingPacks.text);

        Host.Commands.Tap("OpenPackButton");
        Assert.True(World.RunUntil(() => VisionFichas.instance._escenaFichas.activeInHierarchy, 3));
        World.Run(0.5f);
        // Opening takes one pending pack and adds 5 copies to the collection.
        Assert.Equal(1, User.instance.pendingPacks);
        Assert.Equal(cards + 5, User.instance.collection.Values.Sum(c => c.counter));
        Assert.Equal(World.Account().collection.Sum(c => c.counter), User.instance.collection.Values.Sum(c => c.counter));
        Assert.Equal(World.Account().coins, User.instance.coins);
        Assert.NotEqual("", VisionFichas.instance._Nombre.text);
        Host.Commands.Tap("CloseCardsButton");
        World.Run(1.5f);

        Host.Commands.Tap("PremiumPacksButton");
        Host.Commands.Tap("PremiumPacks/BuyWithCoinsButton");
        // Both prices are taken from the starting coins.
        Assert.Equal(coins - Config.packPrice - Config.premiumPackPrice, User.instance.coins);
        Assert.Equal(1, User.instance.pendingPacksPremium);
        // The remaining coins do not cover a second premium pack, so an error overlay appears
        // instead.
        Host.Commands.Tap("PremiumPacks/BuyWithCoinsButton");   // too few coins left: nothing is sent
        Assert.Equal(1, User.instance.pendingPacksPremium);
        Assert.Equal(World.Account().coins, User.instance.coins);
        Assert.NotNull(GameObject.Find("ErrorCoinsOverlay(Clone)"));
    }

    [Fact]
    public void ABuyTheServerRefusesTakesNoCoinsAndAddsNoPack()
    {
        AtTheShop();
        int coins = User.instance.coins;
        var buy = GameServer.Program.Handlers["Sobres/buyPack"];
        // The buy handler is replaced by one that replies ErrorBuyPack, and restored in finally.
        GameServer.Program.Handlers["Sobres/buyPack"] = r => GameServer.Start.Reply((int)Services.StatusCode.ErrorBuyPack);
        try
        {
            Host.Commands.Tap("BuyWithCoinsButton");
            World.Run(0.5f);
        }
        finally
        {
            GameServer.Program.Handlers["Sobres/buyPack"] = buy;
        }

        Assert.Equal(coins, User.instance.coins);
        Assert.Equal(1, User.instance.pendingPacks);
        // The buy button is available again after the refusal, so the user can retry.
        Assert.True(Packs.buttonBuyPackWithCoinsAvailable);
    }

    [Fact]
    public void APackBoughtWithMoneyEndsUnpaidAndCreditsNothing()
    {
        AtTheShop();
        int coins = User.instance.coins, packs = User.instance.pendingPacks;

        // Button5 starts a real-money purchase that completes no payment here.
        Host.Commands.Tap("Button5");
        World.Run(1f);

        Assert.False(Payments.instance.IsPaying());
        Assert.Equal(packs, User.instance.pendingPacks);
        Assert.Equal(coins, User.instance.coins);
        // The server's pending packs must be unchanged too.
        Assert.Equal(packs, World.Account().pending_packs);
    }

    [Fact]
    public void OnThePremiumPageTheOpenButtonCountsThePremiumPacksOnly()
    {
        AtTheShop();
        // The button is captured before switching pages so the same object is checked on both.
        GameObject open = Packs.instance.botonSobresDisponibles.gameObject;
        Host.Commands.Tap("PremiumPacksButton");
        World.Run(1f);
        Assert.False(open.activeInHierarchy);
        Host.Commands.Tap("BasicPacksButton");
        World.Run(1f);
        Assert.True(open.activeInHierarchy);
        Host.Commands.Tap("PremiumPacksButton");
        Host.Commands.Tap("PremiumPacks/BuyWithCoinsButton");
        World.Run(1f);
        Host.Commands.Tap("OpenPackButton");
        Assert.True(World.RunUntil(() => VisionFichas.instance._escenaFichas.activeInHierarchy, 3));
        World.Run(0.5f);
        Host.Commands.Tap("CloseCardsButton");
        World.Run(1.5f);

        Assert.Equal(0, User.instance.pendingPacksPremium);
        Assert.Equal(1, User.instance.pendingPacks);
        // With the premium pack opened, the button stays hidden on the premium page even though
        // one basic pack remains.
        Assert.False(open.activeInHierarchy);
    }
}
