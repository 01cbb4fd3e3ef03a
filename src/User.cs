/*
 * The logged-in player: account data read from the server's "usuario" node, the card collection
 * and line-ups, and the progression rules. A league holds DivisionData.GetNumStarsInLeague stars;
 * winning with all of them moves the player one league up (towards 0, the legend league), and
 * losing with none moves one league down (20 is the lowest), arriving with one star short of full.
 * The instance is created on first use, so it exists before login.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;

public class User
{
    public const int LOWEST_LEAGUE = 20;

    private static User _instance;

    public static User instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new User();
            }
            return _instance;
        }
    }

    public int id;
    public string name = string.Empty;
    public string idFB = string.Empty;
    public string pais = string.Empty;
    public int coins;
    public int league = LOWEST_LEAGUE;
    public int maxLeague = LOWEST_LEAGUE;
    public int stars;
    public int legendRank;
    public int previousLegendRank;
    public int pendingPacks;
    public int pendingPacksPremium;
    public string deviceToken = string.Empty;
    public string seasonReward = "0";
    public double registerDate;
    public double season_start;
    public double season_end;
    public double season_next;
    public bool coinsLimitReached;
    public bool coinsLimitJustReached;
    public bool FreeTournament;

    public Dictionary<int, CardData> collection = new Dictionary<int, CardData>();
    public Dictionary<int, CardData> lineUpCards = new Dictionary<int, CardData>();
    public Dictionary<int, CardData> tournamentLineUpCards = new Dictionary<int, CardData>();
    public DailyRewardsManager dailyRewardsData = new DailyRewardsManager(null);

    private int franchiseID;
    private bool tutorialActive;
    private int previousDivision;
    private HashSet<int> newCards = new HashSet<int>();

    /// <summary>
    /// Forgets the logged-in player (logout); the next use of instance starts empty.
    /// </summary>
    public static void Remove()
    {
        _instance = null;
    }

    public void LoadUser(JSONNode data)
    {
        id = data["id"].AsInt;
        name = data["name"].Value;
        idFB = data["id_fb"].Value == "0" ? string.Empty : data["id_fb"].Value;
        pais = data["pais"].Value;
        coins = data["coins"].AsInt;
        league = data["league"].AsInt;
        maxLeague = data["max_league"].AsInt;
        stars = data["stars"].AsInt;
        legendRank = data["legend_rank"].AsInt;
        previousLegendRank = legendRank;
        pendingPacks = data["pending_packs"].AsInt;
        pendingPacksPremium = data["pending_packs_premium"].AsInt;
        deviceToken = data["device_token"].Value;
        seasonReward = string.IsNullOrEmpty(data["season_reward"].Value) ? "0" : data["season_reward"].Value;
        registerDate = data["register_date"].AsDouble;
        season_start = data["season_start"].AsDouble;
        season_end = data["season_end"].AsDouble;
        season_next = data["season_next"].AsDouble;
        coinsLimitReached = data["coins_limit_reached"].AsBool;
        coinsLimitJustReached = false;
        FreeTournament = data["free_tournament"].AsBool;
        franchiseID = data["id_franchise"].AsInt;
        tutorialActive = data["tutorial"].AsBool;
        previousDivision = league;

        collection = new Dictionary<int, CardData>();
        foreach (JSONNode card in data["collection"].Childs)
        {
            CardData cardData = AddPlayer(card["id"].AsInt, card["shiny"].AsInt == 1);
            cardData.counter = Math.Max(1, card["counter"].AsInt);
            if (!card["new"].AsBool)
            {
                newCards.Remove(cardData.Id);
            }
        }
        lineUpCards = CardsFromIds(data["line_up"]);
        tournamentLineUpCards = CardsFromIds(data["tournament_line_up"]);
        dailyRewardsData = new DailyRewardsManager(data["daily_rewards"]);
    }

    private Dictionary<int, CardData> CardsFromIds(JSONNode ids)
    {
        var cards = new Dictionary<int, CardData>();
        foreach (JSONNode node in ids.Childs)
        {
            CardData card = GetCard(node.AsInt);
            if (card != null && !cards.ContainsKey(card.Id))
            {
                cards.Add(card.Id, card);
            }
        }
        return cards;
    }

    public bool HasFacebook()
    {
        return !string.IsNullOrEmpty(idFB) && idFB != "0";
    }

    public int GetFranchiseID()
    {
        return franchiseID;
    }

    public void SetFranchiseID(int id)
    {
        franchiseID = id;
    }

    public bool IsTutorialActive()
    {
        return tutorialActive;
    }

    public void SetHasTutorialFinish()
    {
        tutorialActive = false;
    }

    /// <summary>
    /// The first match after the tutorial is played against the easy bot.
    /// </summary>
    public bool ShouldPlayAgainstBot()
    {
        return PlayerPrefs.GetInt("easyBotPlayed") == 0;
    }

    public void FinishMatchAgainstBot()
    {
        PlayerPrefs.SetInt("easyBotPlayed", 1);
    }

    public void IncreaseStars()
    {
        if (league == 0)
        {
            return;
        }
        stars++;
        if (stars > DivisionData.GetNumStarsInLeague(league))
        {
            IncreaseDivisionLeague();
        }
    }

    /// <summary>
    /// Returns true when a star was lost, including the one that moves the player a league down.
    /// </summary>
    public bool ReduceStars()
    {
        if (league == 0)
        {
            return false;
        }
        if (stars > 0)
        {
            stars--;
            return true;
        }
        if (league >= LOWEST_LEAGUE)
        {
            return false;
        }
        league++;
        stars = DivisionData.GetNumStarsInLeague(league) - 1;
        return true;
    }

    public void IncreaseDivisionLeague()
    {
        if (league == 0)
        {
            return;
        }
        previousDivision = league;
        league--;
        stars = 0;
        if (league < maxLeague)
        {
            maxLeague = league;
        }
    }

    public bool CanAccessTournament()
    {
        return league <= Config.tournamentMinLeague;
    }

    /// <summary>
    /// True right after the promotion that opened the tournaments, until ResetPreviousDivision.
    /// </summary>
    public bool JustAllowAccessTournaments()
    {
        return CanAccessTournament() && previousDivision > Config.tournamentMinLeague;
    }

    public void ResetPreviousDivision()
    {
        previousDivision = league;
    }

    public bool HasSeasonReward()
    {
        return !string.IsNullOrEmpty(seasonReward) && seasonReward != "0";
    }

    /// <summary>
    /// Adds a card to the collection, or counts one more copy of it; a shiny copy makes the card
    /// shiny. New cards are marked new until shown.
    /// </summary>
    public CardData AddPlayer(int id, bool shiny)
    {
        CardData card;
        if (collection.TryGetValue(id, out card))
        {
            card.IncreaseCounter();
        }
        else
        {
            CardData data = CardRepository.Instance.GetCardData(id);
            card = new CardData(data.Id, data.Name, data.Team, data.TeamName, data.Rarity, data.Top, data.Bottom, data.Left, data.Right, data.ServerImage, data.Position, shiny);
            collection.Add(id, card);
            newCards.Add(id);
        }
        if (shiny)
        {
            card.SetAsShiny();
        }
        return card;
    }

    public CardData GetCard(int id)
    {
        CardData card;
        return collection.TryGetValue(id, out card) ? card : null;
    }

    public bool hasCard(int id)
    {
        return collection.ContainsKey(id);
    }

    public bool IsNewCard(int id)
    {
        return newCards.Contains(id);
    }

    public void RemoveNewCard(int id)
    {
        newCards.Remove(id);
    }

    public void DeleteNewCards()
    {
        newCards.Clear();
    }

    /// <summary>
    /// After selling the repeated cards, each card of the collection is left as one copy.
    /// </summary>
    public void SetCardAsMinimalQuantity()
    {
        foreach (CardData card in collection.Values)
        {
            card.counter = 1;
        }
    }
}
