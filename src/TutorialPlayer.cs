/*
 * A tutorial player with a score and a dictionary of remaining lineup cards, filled by LoadLineUp.
 * DrawCard hands cards out one at a time.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TutorialPlayer : MonoBehaviour
{
    public int score;
    public Dictionary<int, CardData> remainingLineUpCards;
    public int afkPlayCounter;
    // Use this for initialization
    void Start()
    {
        LoadLineUp();
    }
    public virtual void DestroyCard(TutorialCard c)
    {
        Destroy(c.gameObject);
    }

    /// <summary>
    /// Adds x to score, 1 by default, and returns the new total.
    /// </summary>
    public int scorePoint(int x = 1)
    {
        score += x;
        return score;
    }

    public int getScore()
    {
        return score;
    }

    public void DoStart()
    {
        Start();
    }

    /// <summary>
    /// Takes the first key in the dictionary's enumeration order. It throws when no cards remain.
    /// The dictionary keys must equal each card's Id, or the drawn card is never removed.
    /// </summary>
    public CardData DrawCard()
    {
        Dictionary<int, CardData>.KeyCollection keys = remainingLineUpCards.Keys;
        int[] ids = keys.ToArray();
        CardData card = remainingLineUpCards[ids[0]];
        remainingLineUpCards.Remove(card.Id);
        return card;
    }

    public virtual void LoadLineUp()
    {

    }

    public virtual void PlayAFK()
    {

    }
}
