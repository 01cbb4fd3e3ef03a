/*
 * The collection section of Home: every card of the catalogue, page by page (rarest and strongest
 * first; cards not owned show locked), and the sale of repeated cards. recarga redraws the page
 * after a sale.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CollectionController : MonoBehaviour
{
    public static CollectionController instance;

    public CollectionPage page;

    private List<CardData> localCollection;
    private int currentPage;

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        localCollection = CardRepository.Instance.cards.Values
            .Select(card => User.instance.GetCard(card.Id) ?? card)
            .OrderByDescending(card => card.Rarity).ThenByDescending(card => card.Power).ThenBy(card => card.Name).ToList();
        currentPage = 0;
        recarga();
        AnalyticsPRINOTRA.Collection();
    }

    private int Pages()
    {
        return Mathf.Max(1, (localCollection.Count + page.GetCardsPerPage() - 1) / page.GetCardsPerPage());
    }

    public void recarga()
    {
        page.FillPage(currentPage * page.GetCardsPerPage(), localCollection);
    }

    public void NextPage()
    {
        currentPage = Mathf.Min(currentPage + 1, Pages() - 1);
        recarga();
    }

    public void PreviousPage()
    {
        currentPage = Mathf.Max(currentPage - 1, 0);
        recarga();
    }

    /// <summary>
    /// Counts the copies beyond the first of each rarity and offers to sell them.
    /// </summary>
    public void SellRepeated()
    {
        var repeated = new int[7];
        foreach (CardData card in User.instance.collection.Values)
        {
            repeated[Mathf.Clamp(card.Rarity, 0, 6)] += card.counter - 1;
        }
        bool hasRepeated = repeated.Skip(1).Take(5).Sum() > 0;
        UIOverlayManager.CreateTextOverlaySellRepeat(string.Empty, hasRepeated, repeated[5], repeated[4], repeated[3], repeated[2], repeated[1]);
    }
}
