/*
 * Drives the opponent side of a match. It either plays cards received over the network through
 * PlayRemotely or, as a bot, picks plays with botAI on a timer. LoadLineUp builds the deck from a
 * set ID list, or otherwise from random cards whose rarity counts copy the local user's lineup,
 * capped by league limits. It then deals five starting cards. PrepareNextHandToPlay schedules
 * PlayCard, which plays the chosen card and draws a replacement into the hand list.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RemotePlayer : Player
{
    public GameObject    cardPrefab;
    public static string RemoteName;
    public bool          playAsBot;
    protected GameManager gameManager;

    private float initialWaitTime;
    private string lineup;
    Dictionary<int, CardData> lineUpCards;
    List<CardUI> handCards;
    /// <summary>
    /// Counts the rarity 4 and higher cards that ComprobarCarta has seen in tournament matches.
    /// </summary>
    private int rareza4 = 0;

    // Use this for initialization
    void Start()
    {
        gameManager = GameManager.instance;

        lineUpCards = new Dictionary<int, CardData>();
        handCards = new List<CardUI>();
        // Base delay for bot plays, used by GetWaitingTime.
        initialWaitTime = 4f;
        DoStart();
    }

    public void LoadTutorialAI()
    {
        botAI = new TutorialBotAI();
    }

    /// <summary>
    /// Only a bot schedules a play, and only on its own turn.
    /// </summary>
    public void PrepareNextHandToPlay()
    {
        if (!playAsBot)
            return;

        if (!gameManager.IsPlayerTurn(this))
            return;

        Invoke("PlayCard", GetWaitingTime());
    }

    /// <summary>
    /// The delay is the base plus a random share of 1.5 times the base, so with the 4 s base it
    /// falls between 4 and 10 s.
    /// </summary>
    protected virtual float GetWaitingTime()
    {
        return initialWaitTime + UnityEngine.Random.value * (initialWaitTime * 1.5f);
    }

    /// <summary>
    /// Skipped when no lineup cards remain; otherwise five cards are drawn through DrawCard.
    /// </summary>
    void DrawInitialCards()
    {
        if (remainingLineUpCards.Count <= 0)
            return;

        for (int i = 0; i < 5; i++)
        {
            GameObject card = Instantiate(cardPrefab, transform.position, Quaternion.identity);
            card.transform.SetParent(gameObject.transform);

            CardUI cardUI = card.GetComponent<CardUI>();
            cardUI.Init(this, DrawCard());

            handCards.Add(cardUI);
        }
    }

    /// <summary>
    /// Analytics is not sent in the scene named Tutorial.
    /// </summary>
    public virtual void StartBot()
    {
        playAsBot = true;
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Tutorial")
            AnalyticsPRINOTRA.Event_Begin_Game_with_bot();
    }

    /// <summary>
    /// The turn is checked again because this call arrives after a delay. The chosen card passes
    /// through ComprobarCarta before it is played, and a new card is drawn into the hand list
    /// afterwards.
    /// </summary>
    public virtual void PlayCard()
    {
        if (!gameManager.IsPlayerTurn(this))
            return;
        GameObject card = Instantiate(cardPrefab, transform.position, Quaternion.identity);
        card.transform.SetParent(transform);

        CardUI cardUI = card.GetComponent<CardUI>();

        CardData cardData;
        Cell cell;
        botAI.ChoosePlay(handCards, out cardData, out cell);

        cardUI.Init(this, ComprobarCarta(cardData));

        gameManager.GetBoardManager().PlayCard(cardUI, cell);

        CardUI handCard = Instantiate(cardPrefab, transform.position, Quaternion.identity, transform).GetComponent<CardUI>();
        handCard.Init(this, DrawCard());
        handCards.Add(handCard);
    }

    /// <summary>
    /// Builds the card from the repository entry but uses the side values and shiny flag received
    /// over the network instead of the stored ones, then plays it on cell (i, j).
    /// </summary>
    public void PlayRemotely(int id, int i, int j, int top, int left, int bottom, int right, bool shiny)
    {
        CardData data = CardRepository.Instance.GetCardData(id);
        CardData bonusData = new CardData(id, data.Name, string.Empty, string.Empty, data.Rarity, top, bottom, left, right, false, data.Position, shiny);

        Cell cell = gameManager.board.GetCell(i, j);

        GameObject card = Instantiate(cardPrefab, transform.position, Quaternion.identity);
        card.transform.SetParent(transform);

        CardUI cardUI = card.GetComponent<CardUI>();
        cardUI.Init(this, bonusData);

        gameManager.GetBoardManager().PlayCard(cardUI, cell);

    }
    
    /// <summary>
    /// Row n serves league range n. LoadLineUp reads the first four numbers of a row as the maximum
    /// counts for rarities 1 to 4; for range 1 those are 17, 1, 0 and 0.
    /// </summary>
    public string[] inicializarLimites()
    {

        string[] limits = {"17,1,0,0,1,0",
                      "17,2,1,0,1,0",
                      "17,5,3,1,0,0",
                      "17,10,6,2,1,1",
                      "17,17,10,5,1,2",
                      "17,17,14,10,1,3",
                      "17,17,17,17,0,3"};


        return limits;
    }

    /// <summary>
    /// Maps a league to a row of the limits table: leagues 18 to 20 give 1, and leagues 0 to 2 give
    /// 7. Values outside 0 to 20 return 0.
    /// </summary>
    public int calculateLeagueRange(int league)
    {
        int leagueRange = 0;
        if (league <= 20 && league >= 18)
        {
            leagueRange = 1;
        }
        else if (league <= 17 && league >= 15)
        {
            leagueRange = 2;
        }
        else if (league <= 14 && league >= 12)
        {
            leagueRange = 3;
        }
        else if (league <= 11 && league >= 8)
        {
            leagueRange = 4;
        }
        else if (league <= 7 && league >= 5)
        {
            leagueRange = 5;
        }
        else if (league <= 4 && league >= 3)
        {
            leagueRange = 6;
        }
        else if (league <= 2 && league >= 0)
        {
            leagueRange = 7;
        }
        return leagueRange;
    }

    public override void LoadLineUp()
    {
        CardRepository repo = CardRepository.Instance;

        // A lineup given through SetLineUp is used as is, one comma-separated ID per card. A
        // duplicate ID throws on Dictionary.Add.
        if (lineup != null)
        {
            string[] cards = lineup.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string cardId in cards)
            {
                CardData cardData = repo.GetCardData(int.Parse(cardId));
                lineUpCards.Add(cardData.Id, cardData);
            }
        }
        else
        {
            // Without a set lineup, the user's lineup is counted per rarity, with mythical cards
            // counted as rarity 4, and rarities are filled from 4 down to 1.
            int[] rarityCounts = new int[5];

            string[] limits = inicializarLimites();
            int leagueRange = calculateLeagueRange(User.instance.league);

            string[] limit = limits[leagueRange - 1].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);


            foreach(var p in User.instance.lineUpCards){
                int rareza= p.Value.Rarity;
                if(rareza==CardRepository.MYTHICAL_RARITY){
                    rareza=4;
                }
                rarityCounts[rareza]++;
            }
            int acumulador = 0;


            // Any count above a rarity's cap spills into the next lower rarity. With caps 17,2,1,0
            // and user counts of 5, 1, 3 and 2 for rarities 1 to 4, the deck gets 0, 1, 2 and 8
            // cards from rarity 4 down. Anything spilled below rarity 1 is dropped.
            for (int i = 4; i >= 1; i--)
            {
                int totalCartas = rarityCounts[i];
                if(totalCartas > int.Parse(limit[i - 1])){
                    acumulador = totalCartas-int.Parse(limit[i - 1]);
                    totalCartas = int.Parse(limit[i - 1]);
                    rarityCounts[i-1]=rarityCounts[i-1]+acumulador;
                }
                
                // A random pick that repeats an ID already in the deck steps j back and is
                // retried, so each counted card is a distinct ID.
                for (int j = 0; j < totalCartas ; j++)
                {
                    CardData cardData = repo.GetRandomCardByRarity(i);
                    if (!lineUpCards.ContainsKey(cardData.Id))
                    {
                        lineUpCards.Add(cardData.Id, cardData);
                    }
                    else
                    {
                        j--;
                    }
                }
            }

        }

        // The remaining pile is a copy, so drawing cards does not shrink lineUpCards.
        remainingLineUpCards = new Dictionary<int, CardData>(lineUpCards);
        DrawInitialCards();
    }

    public void SetLineUp(string newLineUp)
    {
        lineup = newLineUp;
    }
  
    /// <summary>
    /// In tournament matches, each card of rarity 4 or more increments rareza4. From the third such
    /// card on, it is replaced by the repository entry at its ID plus that count plus 200, so ID 50
    /// as the third gives entry 253.
    /// </summary>
    public CardData ComprobarCarta(CardData cd)
    {
        if(cd.Rarity >= 4 && PhotonManager.isTournamentMatch)
        {
            rareza4++;
            if(rareza4 > 2)
            {
                return CardRepository.Instance.cards[cd.Id+rareza4+200];
            }
        }
        return cd;
    }

}
