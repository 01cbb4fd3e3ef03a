/*
 * The time-limited offer. Its product comes with the payments (Payments.InitPayments): how many
 * seconds it lasts, whether it was bought, and the items it gives. The offer section of Home draws
 * the items; buying goes through Payments. When the time is up, the offer closes back to Home.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class OfferManager : MonoBehaviour
{
    private static DateTime endTime = DateTime.MinValue;
    private static bool bought;
    private static PRINOTRAProduct product;
    private static List<OfferItem> items = new List<OfferItem>();

    public OfferItemController[] itemControllers;

    public static void Init(PRINOTRAProduct offerProduct, JSONNode data)
    {
        product = offerProduct;
        endTime = DateTime.Now.AddSeconds(data["seconds"].AsDouble);
        bought = data["bought"].AsBool;
        items = new List<OfferItem>();
        foreach (JSONNode item in data["items"].Childs)
        {
            items.Add(new OfferItem { type = (RewardTypes)item["type"].AsInt, amount = item["amount"].AsInt, idPlayer = item["id_player"].AsInt });
        }
    }

    /// <summary>
    /// Whole seconds left, 0 once the offer is over or bought.
    /// </summary>
    public static int GetRemainingTime()
    {
        if (bought)
        {
            return 0;
        }
        return Math.Max(0, (int)(endTime - DateTime.Now).TotalSeconds);
    }

    public static bool IsOfferBought()
    {
        return bought;
    }

    public static void ReturnToHome()
    {
        if (Home.instance != null)
        {
            Home.instance.LoadHome();
        }
    }

    private void OnEnable()
    {
        for (int i = 0; i < itemControllers.Length; i++)
        {
            itemControllers[i].gameObject.SetActive(i < items.Count);
            if (i < items.Count)
            {
                itemControllers[i].Setup(items[i]);
            }
        }
    }

    public void Comprar()
    {
        if (product == null || GetRemainingTime() <= 0)
        {
            return;
        }
        Payments.instance.BuyProduct(product, OfferBought);
    }

    private void OfferBought(PRINOTRAProduct offer, JSONNode response)
    {
        bought = true;
        foreach (OfferItem item in items)
        {
            if (item.type == RewardTypes.Coins) User.instance.coins += item.amount;
            else if (item.type == RewardTypes.Packs) User.instance.pendingPacks += item.amount;
            else if (item.type == RewardTypes.Player) User.instance.AddPlayer(item.idPlayer, false);
        }
        ReturnToHome();
    }
}
