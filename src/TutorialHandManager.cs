/*
 * Manages the player's hand during the tutorial. Cards can be moved between lesson-specific anchor
 * positions and normal hand positions, made to glow, and locked so only one card can be picked. A
 * destroyed card leaves a null slot, so every loop skips nulls, and no replacement card is drawn
 * while the drag-and-drop lesson is active.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialHandManager : HandManager {
	public List <RectTransform> posicionesTutorial;

	void Update () {
		// Draws the first card once, on the first frame, using the inherited flag.
		if (!_Primera_carta_robada) {
			DrawCardToHand ();
			_Primera_carta_robada = true;
		}
	}

    private RectTransform CalculateTutorialSequenceCardPosition(int i) {
		// Slot i maps directly to the i-th anchor, so posicionesTutorial needs at least as many
		// entries as the hand has slots.
		return posicionesTutorial[i];
	}

	public void MoveCardsToTutorialPosition() {
		for (int i = 0; i < cards.Count; i++) {
			if (cards [i] != null) {
				cards [i].SetHandPosition (CalculateTutorialSequenceCardPosition(i));
				cards [i].MoveToHand ();
			}
		}
	}

	public void MoveCardsToHand() {
		for (int i = 0; i < cards.Count; i++) {
			if (cards [i] != null) {
				cards[i].SetHandPosition(CalculateCardHandPosition(i));
				cards [i].MoveToHand ();
			}
		}
	}

	public void GlowCardsInHand() {
		foreach (CardUI card in cards) {
			if(card != null) {
				card.ShowCardGlow();
			}
		}
	}

	public void DisableGlowCardsInHand () {
		foreach(CardUI card in cards) {
			if(card != null) {
				card.HideCardGlow();
			}
		}
	}

	public void GlowCardSkill (int slot) {
		if (cards [slot] != null) {
			cards [slot].ShowCardGlowNumber ();
		}
	}

	public void DisableGlowCardSkill (int slot) {
		if (cards [slot] != null) {
			cards [slot].HideCardGlowNumber ();
		}
	}

	/// <summary>
	/// Blocks every non-null card except the one at cardIndex, which is explicitly unblocked. An
	/// index outside the list blocks them all.
	/// </summary>
	public void BlockSelectionExceptCard(int cardIndex) {
		for(int i=0;i<cards.Count;i++) {
			if(cards[i] != null && i != cardIndex) {
				cards[i].SetCardBlocked(true);
			} else if(cards[i] != null) {
				cards[i].SetCardBlocked(false);
			}
		}
	}

	public void UnBlockSelectionAllCards() {
		foreach(CardUI card in cards) {
			if(card != null) {
				card.SetCardBlocked(false);
			}
		}
	}

	public override void DestroyCard (CardUI c) {
		int destroyedCardIndex = -1;
		//Encuentro el item que debo destruir
		for(int i=0;i<cards.Count;i++) {
			// The slot is set to null rather than removed, so the other cards keep their indices
			// until ReorderHandTutorial runs.
			if(cards[i].Equals(c)) {
				Destroy (c.gameObject);
				cards[i] = null;
				destroyedCardIndex = i;
				break;
			}
		}

		ReorderHandTutorial();

		// Skipping the draw during the drag-and-drop lesson keeps the hand at the cards that
		// lesson expects.
		if (gameManager.GetTutorialSequence () != TutorialSequenceManager.TutorialSequences.DRAG_DROP) {
			DrawCardAnimated (standardDrawDelay);
		}
	}

}
