/*
 * The overlay that shows a card just won; closing it removes the overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverlayCardRewardMessage : MonoBehaviour
{
    public CardUI card;

    public void SetCard(int cardId)
    {
        card.Init(CardRepository.Instance.GetCardData(cardId), true, true);
    }

    public void Close()
    {
        Destroy(gameObject);
    }
}
