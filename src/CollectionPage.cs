/*
 * Fills a page's card slots from a start index, marking owned cards, and hides the rest.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectionPage : MonoBehaviour {
	public CardUI[] pageCards;

	public void FillPage(int firstCard, List<CardData> localCollection)
    {
		int numCard = 0;
		// Stops when slots or cards run out: with 8 slots, start 16 and 20 cards it fills slots
		// 0-3, and the next loop hides 4-7.
		for (; numCard < pageCards.Length && numCard + firstCard < localCollection.Count; numCard++) {
			int cardIndex = numCard + firstCard;
			bool hasCard = User.instance.hasCard(localCollection[cardIndex].Id);
            pageCards[numCard].Init(localCollection[cardIndex], false, hasCard);
			pageCards[numCard].gameObject.SetActive(true);
		}
		for (; numCard < pageCards.Length; numCard++) {
			pageCards[numCard].gameObject.SetActive(false);
		}
	}

	public int GetCardsPerPage()
    {
		return pageCards.Length;
	}
}
