/*
 * Builds the card catalogue from server JSON and answers lookups from it. Init adds each card node
 * once by id, copies cards flagged for the tutorial bot into a separate line-up, groups every card
 * by rarity, and then sorts each rarity list by power and name. Instance lazily creates one shared
 * repository, and callers read cards, lists, random picks and the non-mythical count from it after
 * Init.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJSON;
using System.Linq;

public class CardRepository {
	private const int VALUE_ACTIVE = 1;
	public const int MYTHICAL_RARITY = 5;

    private static CardRepository instance;
	public Dictionary<int, CardData> cards;
    private Dictionary<int, List<CardData>> collectionByRarity;

	private Dictionary<int, CardData> botLineUp;

    private System.Random rnd;

	private int totalCardsWithoutLegends;

    public CardRepository() {
		botLineUp = new Dictionary<int, CardData>(); 
		cards = new Dictionary<int, CardData>();
		rnd = new System.Random();
        collectionByRarity = new Dictionary<int, List<CardData>>();
		totalCardsWithoutLegends = 0;
    }
	public static CardRepository Instance
	{
		get {
			if (CardRepository.instance == null)
			    instance = new CardRepository();
			return CardRepository.instance;
		}
	}

	public void Init(JSONNode data) {
		
		foreach (JSONNode node in data.Childs) {
			// Nodes without an id are skipped. A repeated id keeps the first card, and the
			// ContainsKey check stops the line-up from getting the same id twice.
			if(node["id"] == null) {
				continue;
			}
			AddJsonCard (node);
			if (node ["tutorial_bot"].AsInt == 1 && !botLineUp.ContainsKey(node["id"].AsInt)) {
				botLineUp.Add (node ["id"].AsInt, cards [node ["id"].AsInt]);
			}
		}

        // Only rarities 1 to 5 are sorted, and each must have at least one card or the dictionary
        // indexer throws. Every card in one list has the same rarity, so the order is highest
        // Power first, then name ascending.
        for(int i = 1; i < 6; i++) {
			collectionByRarity[i] = collectionByRarity[i].OrderByDescending(x => x.Rarity).ThenByDescending(x => x.Power).ThenBy(x => x.Name).ToList<CardData>();
        }
	}

	private void AddJsonCard (JSONNode node) {
		if(cards.ContainsKey(node["id"].AsInt)) {
			return;
		}
		int id, rarity, position, top, bottom, left, right;
		// The node's id becomes both the card id and the dictionary key.
		// Int32.Parse throws if any of these fields is missing or not a whole number.
		id = Int32.Parse (node["id"].Value);
		rarity = Int32.Parse (node["rarity"].Value);
		top = Int32.Parse (node["top"].Value);
		bottom = Int32.Parse (node["bottom"].Value);
		left = Int32.Parse (node["left"].Value);
		right = Int32.Parse (node["right"].Value);


		string name = node["name"].Value;
		string teamType, teamName;
		teamType = node["team"].Value;
		teamName = node["team_name"].Value;
		position = Int32.Parse (node["id_pos"].Value);
		bool shiny;
		bool onlyOnServer;
		// The JSON shiny field becomes the card's Shiny flag and image_server its ServerImage flag.
		shiny = ((node ["shiny"].AsInt == 1) ? true : false);
        onlyOnServer = node["image_server"].AsInt == 1;
		CardData cardData = new CardData (id, name, teamType, teamName, rarity, top, bottom, left, right, onlyOnServer, position, shiny);

		cards.Add (id, cardData);
		AssignToList(cardData, rarity);

		// Counts every card whose rarity is not MYTHICAL_RARITY; CollectionWithoutSpecialCards
		// returns this total.
		if(rarity != MYTHICAL_RARITY) {
			totalCardsWithoutLegends++;
		}
	}

	/// <summary>
	/// Returns the stored dictionary itself, not a copy; TutorialRemotePlayer copies it before use.
	/// </summary>
	public Dictionary<int, CardData> GetbotLineUp() {
		return botLineUp;
	}

	public string GetBotLineUpAsString() {
		string botLineUpString = string.Empty;
		foreach(int id in botLineUp.Keys) {
			// For example, ids 3 and 7 build ",3,7", and Substring(1) removes the leading comma to
			// give "3,7". An empty line-up returns the empty result unchanged.
			botLineUpString += "," + id;
		}
		if (botLineUpString.Length == 0) {
			return botLineUpString;
		}
		return botLineUpString.Substring (1);
	}

    private void AssignToList(CardData cardData, int rarity) {
        if(!collectionByRarity.ContainsKey(rarity)) {
            collectionByRarity.Add(rarity, new List<CardData>());
        }
        collectionByRarity[rarity].Add(cardData);
    }

    /// <summary>
    /// Returns the stored list itself, or null for a rarity with no cards.
    /// </summary>
    public List<CardData> GetList(int rarity) {
        if(!collectionByRarity.ContainsKey(rarity)) {
            return null;
        }
        return collectionByRarity[rarity];
    }

	public CardData GetCardData(int id){
		if (cards.ContainsKey (id)) {
			return cards [id];
		} else {
			return null;
		}
	}

	public CardData GetRandomCardByRarity(int rarity) {
        // Needs a rarity with at least one card, because a null list or an empty list makes this
        // lookup throw. rnd.Next(n) returns 0 to n-1, so every card in the list is equally likely.
        List<CardData> cardsOfRarity = GetList(rarity);

        int index = rnd.Next (cardsOfRarity.Count);

		return cardsOfRarity[index];
	}

	public int GetCardRarity(int cardId) {
		// An unknown id gives null, and reading Rarity from it then throws, so callers must pass
		// an id that was loaded.
		var card = this.GetCardData (cardId);
		return card.Rarity;
	}

	public int CollectionWithoutSpecialCards() {
		return totalCardsWithoutLegends;
	}
}
