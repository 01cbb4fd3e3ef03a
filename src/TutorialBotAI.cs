/*
 * Chooses where the tutorial opponent places its card. When the board is a TutorialBoardManager
 * and the game manager reports the FLIP or BOT_SECOND_PLAY lesson, the board supplies a scripted
 * cell. Otherwise every available cell is scored by the inherited offensive value plus this
 * class's defensive value, each weighted, and the lowest-scoring cell is chosen. In tutorial mode
 * the bot expects exactly one card and never changes the hand list it is given.
 */
using UnityEngine;
using System.Collections.Generic;
public class TutorialBotAI : BotAI {
	bool isOnTutorial;

	/// <summary>
	/// The board is taken from the BoardManager singleton only if one exists when the bot is built.
	/// Tutorial mode stays off until SetAsTutorialMode is called.
	/// </summary>
	public TutorialBotAI():base() {
		isOnTutorial = false;
		if (BoardManager.instance != null) {
			board = BoardManager.instance;
		}
	}

	public void SetAsTutorialMode() {
		isOnTutorial = true;
	}

	public override void ChoosePlay(List<CardUI> hand, out CardData cdReturn, out Cell cellReturn) {
		// Tutorial mode checks its preconditions first: a one-card hand and a tutorial board. It
		// throws if either is missing.
		if(isOnTutorial) {
			if(hand.Count != 1) {
				throw new System.Exception("Solo espero una carta en la mano del bot de tutorial");
			}
			if(!(board is TutorialBoardManager)) {
				throw new System.Exception("No se está usando el bot de tutorial con un TutorialBoardManager.");
			}
		}

		CardUI card = hand[0];
		cdReturn = card.getCardData();
		if(board is TutorialBoardManager) {
			TutorialBoardManager tutorialBoard = (TutorialBoardManager)this.board;
			TutorialSequenceManager.TutorialSequences sequence = this.board.gameManager.GetTutorialSequence();
			if(sequence == TutorialSequenceManager.TutorialSequences.FLIP) {
				cellReturn = tutorialBoard.GetFlipSequenceCell();
				return;
			} else if(sequence == TutorialSequenceManager.TutorialSequences.BOT_SECOND_PLAY) {
				// The scripted second-play lesson is finished before its cell is returned, so
				// taking this branch also moves the tutorial on.
				BotSecondPlaySequence.instance.Finish();
				cellReturn = tutorialBoard.GetBotSecondPlaySequenceCell();
				return;
			}
		}
		ChooseWorstPlay(card, out cellReturn);

		// Only outside tutorial mode is the played card removed from the list. The tutorial caller
		// builds a new one-card list for every play.
		if(!isOnTutorial) {
			hand.Remove(card);
		}
	}

	/// <summary>
	/// Keeps the cell with the smallest weighted score. firstValue makes the first available cell
	/// the starting pick whatever its score. If no cell is available, it falls back to the board's
	/// first empty cell.
	/// </summary>
	private void ChooseWorstPlay(CardUI card, out Cell cellReturn) {
		Cell bestCell = null;
		bool firstValue = false;
		float bestValue = 0;
		float play = 0;
		for (int i = 0; i < board.rows; i++) {
			for (int j = 0; j < board.columns; j++) {
				if (!board.GetCell(i, j).IsAvailable()) {
					continue;
				}
				play = CalculateOffensivePlayValue(board.GetCell(i, j), card) * attackValue;
				play += CalculateDefensivePlayValue(board.GetCell(i, j), card) * defenseValue;

				if (bestValue > play || !firstValue) {
					bestValue = play;
					bestCell = board.GetCell(i, j);
					if (!firstValue) {
						firstValue = true;
					}
				}
			}
		}
		if (bestCell == null) {
			cellReturn = board.GetFirstEmptyCell();
		} else {
			cellReturn = bestCell;
		}
	}

    /// <summary>
    /// Calculate the defensive potential of a play for a given cell
    /// Id est, what are the chances that I don't expose myself to enemy play
    /// </summary>
    protected override int CalculateDefensivePlayValue (Cell c, CardUI card) {
		// Starts at 4. For each empty neighbour, it subtracts one when the card's attack on the
		// side facing that neighbour is below 5, and the second loop adds one when that attack is
		// above 5; an attack of exactly 5 counts in neither loop. The integer division truncates:
		// two weak sides facing empty cells give (2 + 0) / 4 = 0, while no empty neighbours give 4
		// / 4 = 1.
		int safeSides = 4;
        
		List<Cell> neighbours = board.getNeighbours(c);
		foreach (Cell cell in neighbours) {
			if (c.row < cell.row && cell.getPlayerToken() == null && card.getTopAttack() < 5) {
				safeSides--;
			}
			if (c.row > cell.row && cell.getPlayerToken() == null && card.getBottomAttack() < 5) {
				safeSides--;
			}
			if (c.column < cell.column && cell.getPlayerToken() == null && card.getRightAttack() < 5) {
				safeSides--;
			}
			if (c.column > cell.column && cell.getPlayerToken() == null && card.getLeftAttack() < 5) {
				safeSides--;
			}
		}

		int exposedSides = 0;
		foreach (Cell cell in neighbours) {
			if (c.row < cell.row && cell.getPlayerToken() == null && card.getTopAttack() > 5) {
				exposedSides++;
			}
			if (c.row > cell.row && cell.getPlayerToken() == null && card.getBottomAttack() > 5) {
				exposedSides++;
			}
			if (c.column < cell.column && cell.getPlayerToken() == null && card.getRightAttack() > 5) {
				exposedSides++;
			}
			if (c.column > cell.column && cell.getPlayerToken() == null && card.getLeftAttack() > 5) {
				exposedSides++;
			}
		}

		return (safeSides + exposedSides) / 4;
	}

}
