/*
 * Holds one board player's score, profile fields and lineup of remaining cards, keyed by card Id.
 * DrawCard picks a random remaining card and removes it, so each card comes out once until the
 * lineup is reloaded. LoadLineUp and PlayAFK do nothing here; subclasses fill the lineup and
 * define AFK play.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/**
 * Class that represents a player at the game board. Each player has its cards (in the lineup)
 */
public class Player : MonoBehaviour
{
    public int score = 0;
    public const int MAX_DIVISION = 20;

    protected BotAI botAI;
    /// <summary>
    /// The base LoadLineUp leaves this unset, so drawing depends on a subclass filling it.
    /// </summary>
    protected Dictionary<int, CardData> remainingLineUpCards;

    public int afkPlayCounter = 0;

    private int teamID;

    private int division;

    private string username;

    private string facebookID;

    private string userID;

    protected void Awake()
    {
        botAI = new BotAI();
    }

    void Start ()
    {
        LoadLineUp();
    }

    public virtual void DestroyCard(CardUI c)
    {
        Destroy(c.gameObject);
    }

    public int scorePoint(int x = 1)
    {
        // Adds x, default 1, and returns the new total, e.g. 3 plus 2 returns 5.
        score += x;
        return score;
    }

    public int getScore()
    {
        return score;
    }

    public void DoStart()
    {
        // Runs Start again, which reloads the lineup.
        Start();
    }

    /**
     * Draws a card from the possible ones you have (on LineUp)
     */
    public virtual CardData DrawCard()
    {
        CardData card = GetRandomCard();
        if (card == null)
        {
            return null;
        }
        // Removing by Id keeps the card from being drawn again.
        remainingLineUpCards.Remove(card.Id);
        return card;
    }

    /**
     * Randomly selects a card from your remaining cards
     */
    protected virtual CardData GetRandomCard()
    {
        if ( remainingLineUpCards.Count <= 0)
        {
            return null;
        }
        System.Random rnd = new System.Random();
        List<CardData> values = remainingLineUpCards.Values.ToList();
        int total = remainingLineUpCards.Count;

        // Next(total) returns 0 to total - 1, so every remaining card can be picked.
        return values[rnd.Next(total)];
    }

    public virtual void LoadLineUp()
    {

    }

    /**
    * Plays another random card (Not the one was played)
    */
    public virtual void PlayAFK()
    {
    }

    public int GetTeamID()
    {
        return teamID;
    }

    public void SetTeamID(int newTeamID)
    {
        teamID = newTeamID;
    }

    public int GetDivision()
    {
        // Clamps the stored value for reading, e.g. 23 reads as 20; the field itself keeps 23.
        if (division > MAX_DIVISION)
        {
            return MAX_DIVISION;
        }

        return division;
    }

    public void SetDivision(int newDivision)
    {
        division = newDivision;
    }

    public string GetUsername()
    {
        if (username == null)
        {
            return string.Empty;
        }

        return username;
    }

    public void SetUsername(string newUsername)
    {
        username = newUsername;
    }

    public string GetFacebookID()
    {
        if (facebookID == null)
        {
            return string.Empty;
        }

        return facebookID;
    }

    public void SetFacebookID(string id)
    {
        facebookID = id;
    }

    public void SetUserID(string newUserID)
    {
        userID = newUserID;
    }

    public string GetUserID()
    {
        return userID;
    }

    public bool IsBot()
    {
        // A user id of "0" marks a bot.
        return userID == "0";
    }
}
