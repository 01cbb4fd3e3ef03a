/*
 * The reward overlay of one card: Init shows the card with the given id; closing it removes the
 * overlay.
 */
using UnityEngine;

public class Rewar_Ctrl_Card : MonoBehaviour
{
    public CardUI card;

    public void Init(int id)
    {
        card.Init(CardRepository.Instance.GetCardData(id), true, true);
    }

    public void Close()
    {
        Destroy(gameObject);
    }
}
