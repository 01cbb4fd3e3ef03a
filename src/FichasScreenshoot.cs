/*
 * The share picture of an opened pack: the drawn cards are laid out and the screenshot is shared
 * on Facebook, like ViralGame does for a match.
 */
using System.Collections.Generic;
using UnityEngine;

public class FichasScreenshoot : AbstractShareMatch
{
    public List<TokenTextureController> fichas;

    public void init(List<int> Ids_fichas)
    {
        for (int i = 0; i < fichas.Count; i++)
        {
            bool hasCard = i < Ids_fichas.Count;
            fichas[i].gameObject.SetActive(hasCard);
            if (hasCard)
            {
                CardData card = CardRepository.Instance.GetCardData(Ids_fichas[i]);
                fichas[i].asignaTextura(card.Id, card.Top, card.Bottom, card.Left, card.Right, card.Rarity, card.Shiny);
            }
        }
        ShareScreenshotOnFB();
    }
}
