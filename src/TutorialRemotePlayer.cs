/*
 * Drives the tutorial opponent. StartBot gives it a fixed identity and a TutorialBotAI in tutorial
 * mode. Each PlayCard creates one card from the draw, asks the AI for a cell using a one-card
 * hand, and sends the play to the board. The line-up comes from the repository's tutorial bot
 * cards.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialRemotePlayer : RemotePlayer {
	protected TutorialBotAI ai;

	public override void StartBot () {
		base.StartBot();

		SetUserID("0");
		SetUsername("John Doe");
		SetDivision(MAX_DIVISION);

		ai = new TutorialBotAI();
		ai.SetAsTutorialMode();
	}

	public override void PlayCard() {
		GameObject newCard = GameObject.Instantiate (cardPrefab);
		CardUI card = newCard.GetComponent<CardUI>();
		card.transform.SetParent( this.gameObject.transform );

		card.Init(this, DrawCard());

		CardData chosenCard;
		Cell chosenCell;
		ai.ChoosePlay(new List<CardUI>(){ card }, out chosenCard, out chosenCell);
		gameManager.GetBoardManager().PlayCard( card, chosenCell);
	}

	public override void LoadLineUp() {
		// Copies the repository dictionary, so changes to remainingLineUpCards leave the shared
		// line-up unchanged.
		remainingLineUpCards = new Dictionary<int, CardData>(CardRepository.Instance.GetbotLineUp());
	}
	protected override CardData GetRandomCard() {
		// Returns the first value the dictionary enumerates, not a random one, and returns null
		// once the line-up is empty.
		foreach(CardData cd in remainingLineUpCards.Values) {
			return cd;
		}
		return null;
	}
}
