/*
 * Sends collection requests through Services and applies the server's reply in the matching
 * callback: selling one card, selling all duplicates, or claiming a bonus card. GetInstance lazily
 * creates a single shared instance. The ID of the card being sold is stored in a field so
 * DestroyCardCB knows which local card to decrement. Each callback returns early when the status
 * check fails.
 */
using System;
using UnityEngine;
using SimpleJSON;

public class CollectionServices
{
    private static CollectionServices instance;
    /// <summary>
    /// Holds only one pending sale, so a second DestroyCard before the first reply overwrites it.
    /// </summary>
    private int cardIDSell;

    public CollectionServices()
    {
    }

    public static CollectionServices GetInstance()
    {
        if (instance == null)
        {
            instance = new CollectionServices();
        }
        return instance;
    }

    public void DestroyCard(int cardID)
    {
        this.cardIDSell = cardID;
        WWWForm form = new WWWForm();
        form.AddField("players", cardID);
        Services.instance.GetService("Coleccion", "destroyCard", form, DestroyCardCB);
    }

    public void DestroyRepeatedCards()
    {
        WWWForm form = new WWWForm();
        Services.instance.GetService("Coleccion", "destroyRepeatedCards", form, DestroyRepeatedCardsCB);
    }

    public void CompletedAction()
    {
        WWWForm form = new WWWForm();
        form.AddField("action", 1);
        Services.instance.GetService("Coleccion", "getBonusCard", form, CompletedActionCB);
    }

    public void DestroyCardCB(JSONNode response)
    {
        if (!Services.IsCorrectStatus(response["status"].AsInt))
        {
            return;
        }
        // The coins arrive as a string and are added to the balance; int.Parse throws when the
        // value is not numeric.
        string coins = response["Coleccion"]["coins"].Value;
        User.instance.coins += int.Parse(coins);
        UserHeaderInfo.instance.UpdateCoins();
        CardData card = User.instance.GetCard(cardIDSell);
        if (card == null)
        {
            return;
        }
        // Coins are credited even when the card is no longer found locally; only the counter
        // update and reload are skipped.
        card.ReduceCounter();
        CollectionController.instance.recarga();
    }

    public void DestroyRepeatedCardsCB(JSONNode response)
    {
        if (!Services.IsCorrectStatus(response["status"].AsInt))
        {
            return;
        }
        string coins = response["Coleccion"]["coins"].Value;
        // Local duplicates are trimmed before the coins, header and collection view are refreshed.
        User.instance.SetCardAsMinimalQuantity();
        User.instance.coins += int.Parse(coins);
        UserHeaderInfo.instance.UpdateCoins();
        CollectionController.instance.recarga();
    }

    public void CompletedActionCB(JSONNode response)
    {
        if (!Services.IsCorrectStatus(response["status"].AsInt))
        {
            return;
        }
        int player = response["Coleccion"]["player"].AsInt;
        // A player ID of zero or less means no bonus card is added and no reward message is shown.
        if (player <= 0)
        {
            return;
        }
        User.instance.AddPlayer(player, false);
        UIOverlayManager.CreateRewardMessage(player);
    }
}
