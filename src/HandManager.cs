/*
 * Keeps the local player's hand as a list of card slots, one per entry in handPositions, and fills
 * free slots with cards drawn from the user player's lineup. Each draw finds the first free slot,
 * reuses an inactive card object or instantiates the prefab at initialPosition, gives it card data
 * and its slot position, then plays either an immediate entry or a delayed flip. Removing a card
 * deactivates it, shifts later cards left and parks the inactive object in the last slot so a
 * later draw can reuse it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HandManager : MonoBehaviour
{

    /// <summary>
    /// Seconds InitDrawAnim waits before the card flips in.
    /// </summary>
    public const float standardDrawDelay = 2.5f;

    public CardUI cardPrefab;
    public GameManager gameManager;

    public RectTransform[] handPositions;
    public RectTransform initialPosition;
    /// <summary>
    /// Indexed like handPositions; a slot holding null or an inactive card counts as free.
    /// </summary>
    public List<CardUI> cards;

    protected bool _Primera_carta_robada = false;

    public static bool isDraggingCard = false;

    public SoundGameManager sound;

    private void Awake()
    {
        // Pre-filling with nulls lines each slot index up with handPositions, so later code can
        // assign cards[i] directly.
        cards = new List<CardUI>();

        for (int i = 0; i < handPositions.Length; i++)
        {
            cards.Add(null);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!_Primera_carta_robada)
        {
            // Without a GameManager the first card is drawn on the first frame; with one, only
            // once the match has started.
            if (!gameManager || gameManager.gameStarted)
            {
                DrawCardToHand();
                _Primera_carta_robada = true;
            }
        }
    }

    public RectTransform CalculateCardHandPosition(int i)
    {
        return handPositions[i];
    }

    protected int FindFirstEmptySlot()
    {
        for (int i = 0; i < cards.Count; i++)
        {
            if (cards[i] == null ||  !cards[i].gameObject.GetActive())
            {
                return i;
            }
        }
        // -1 means the hand is full; both draw methods then return without drawing.
        return -1;
    }

    private int GetSlotAndDrawCardFirstStep()
    {
        int freeSlot = FindFirstEmptySlot();
        if (freeSlot < 0)
        {
            return -1;
        }
        cards[freeSlot] = InstanciarCarta();
        if(gameManager != null)
        {
            cards[freeSlot].Init(gameManager.userPlayer, gameManager.userPlayer.DrawCard());
        }
        cards[freeSlot].InitIngameData(gameManager, this, CalculateCardHandPosition(freeSlot));

        return freeSlot;
    }

    public void DrawCardAnimated(float delay = standardDrawDelay)
    {
        int freeSlot = GetSlotAndDrawCardFirstStep();
        if (freeSlot < 0)
        {
            return;
        }

        cards[freeSlot].transform.localScale = Vector3.one;
        StartCoroutine(InitDrawAnim(cards[freeSlot], delay));
    }

    public void DrawCardToHand()
    {
        int freeSlot = GetSlotAndDrawCardFirstStep();
        if (freeSlot < 0)
        {
            return;
        }

        cards[freeSlot].StartEntradaSinFlip();
    }

    protected CardUI InstanciarCarta()
    {
        int probableSlot = -1;

        for (int i = 0; i < cards.Count; i++)
        {
            // Searches the whole list for a deactivated card, independently of the slot
            // FindFirstEmptySlot picked.
            if (cards[i] != null && !cards[i].gameObject.GetActive())
            {
                probableSlot = i;
                break;
            }
        }

        if (probableSlot == -1)
        {
            CardUI instantiatedCard = Instantiate(cardPrefab);
            instantiatedCard.transform.SetParent(this.transform);
            instantiatedCard.GetComponent<RectTransform>().position = initialPosition.position;
            return instantiatedCard;
        }
        else
        {
            cards[probableSlot].gameObject.SetActive(true);
            cards[probableSlot].transform.SetParent(this.transform);
            cards[probableSlot].GetComponent<RectTransform>().position = initialPosition.position;
            return cards[probableSlot];
        }
    }

    IEnumerator InitDrawAnim(CardUI card, float delay)
    {
        yield return new WaitForSeconds(delay);
        // If the match ended during the wait, the card gets no entry animation and no sound plays.
        if (!gameManager || !gameManager.gameEnded)
        {
            card.StartEntradaConFlip();
            sound.PlayFx("robo", 0.1f);
        }
    }

    /** Elimina la carta del arreglo
    * la deja como hueco para volver a usar */
    public virtual void DestroyCard(CardUI c)
    {
        // i stays -1 when c is not found; then no reorder happens, but a replacement is still
        // drawn.
        int i = -1;
        for (var j = 0; j < cards.Count; j++)
        {
            if (cards[j].Equals(c))
            {
                c.gameObject.SetActive(false);
                i = j;
                break;
            }
        }
        if (i > -1)
        {
            ReorderHand(i);
        }

        // In a full hand the deactivated card now sits in the last slot, so this draw finds that
        // slot free and reuses the same object.
        DrawCardAnimated(standardDrawDelay);
    }

    public void ReorderHandTutorial()
    {
        //reordenando en tutorial
        for (int i = 1; i < cards.Count; i++)
        {
            // A single ascending pass moves each card at most one slot left, e.g. [A, null, B, C]
            // becomes [A, B, C, null].
            if (cards[i - 1] == null && cards[i])
            {
                cards[i - 1] = cards[i];
                cards[i - 1].InitIngameData(gameManager, this, CalculateCardHandPosition(i - 1));
                cards[i - 1].MoveToHand();
                cards[i] = null;
            }
        }
    }

    // Reordena la mano para estar pegadas
    public void ReorderHand(int cartaLanzada)
    {
        // Guarda la carta para moverla al final
        CardUI card = cards[cartaLanzada];
        // Recorre el arreglo de cartas para pegarlas cuando se lanza una carta por el centro
        for (var i = cartaLanzada; i + 1 < cards.Count; i++)
        {
            // With five slots and cartaLanzada = 1, [A, B, C, D, E] becomes [A, C, D, E, E] before
            // B is written to index 4.
            cards[i] = cards[i + 1];
            if (cards[i] == null)
                continue;
            cards[i].InitIngameData(gameManager, this, CalculateCardHandPosition(i));
            cards[i].MoveToHand();
        }
        // Se agrega la ultima carta que estaba en la jugada anterior su nueva posición
        cards[4] = card;
        // The fixed index needs at least five slots; the parked card gets slot 4's position but no
        // MoveToHand.
        cards[4].InitIngameData(gameManager, this, CalculateCardHandPosition(4));
    }

    public CardUI GetRandomCard()
    {
        // Returns slot 0 with no randomness; it may be null or inactive.
        return cards[0];
    }
}
