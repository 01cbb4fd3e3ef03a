/*
 * Chooses the bot's plays, and the user's when the turn runs out. Every card of the hand is tried
 * on every available cell; a play scores its offensive value (the rival tokens it would flip)
 * weighted by attackValue plus its defensive value (the sides it leaves safe) weighted by
 * defenseValue, and the highest score is played. The board is the BoardManager singleton, taken
 * when the bot is built or, if there was none yet, when it first plays.
 */
using System.Collections.Generic;

public class BotAI
{
    protected BoardManager board;
    protected float attackValue = 10f;
    protected float defenseValue = 1f;

    public BotAI()
    {
        board = BoardManager.instance;
    }

    private BoardManager Board
    {
        get
        {
            if (board == null)
            {
                board = BoardManager.instance;
            }
            return board;
        }
    }

    /// <summary>
    /// Picks the best card and cell; the chosen card leaves the hand list.
    /// </summary>
    public virtual void ChoosePlay(List<CardUI> hand, out CardData cdReturn, out Cell cellReturn)
    {
        cdReturn = null;
        cellReturn = null;
        CardUI bestCard = null;
        float bestValue = float.MinValue;
        foreach (CardUI card in hand)
        {
            if (card == null || card.getCardData() == null)
            {
                continue;
            }
            float value;
            Cell cell = BestCell(card, out value);
            if (cell != null && value > bestValue)
            {
                bestValue = value;
                bestCard = card;
                cellReturn = cell;
            }
        }
        if (bestCard == null)
        {
            cellReturn = Board.GetFirstEmptyCell();
            return;
        }
        cdReturn = bestCard.getCardData();
        hand.Remove(bestCard);
    }

    /// <summary>
    /// The best cell for the user's card, played when the user lets the turn run out.
    /// </summary>
    public Cell choosePlayForUser(CardUI card)
    {
        float value;
        return BestCell(card, out value) ?? Board.GetFirstEmptyCell();
    }

    private Cell BestCell(CardUI card, out float bestValue)
    {
        Cell bestCell = null;
        bestValue = float.MinValue;
        for (int i = 0; i < Board.rows; i++)
        {
            for (int j = 0; j < Board.columns; j++)
            {
                Cell cell = Board.GetCell(i, j);
                if (!cell.IsAvailable())
                {
                    continue;
                }
                float value = CalculateOffensivePlayValue(cell, card) * attackValue + CalculateDefensivePlayValue(cell, card) * defenseValue;
                if (value > bestValue)
                {
                    bestValue = value;
                    bestCell = cell;
                }
            }
        }
        return bestCell;
    }

    /// <summary>
    /// How many rival tokens the card would flip on the cell.
    /// </summary>
    protected int CalculateOffensivePlayValue(Cell c, CardUI card)
    {
        int flips = 0;
        foreach (Cell neighbour in Board.getNeighbours(c))
        {
            PlayerToken token = neighbour.getPlayerToken();
            if (token == null || token.owner == card.GetOwner())
            {
                continue;
            }
            if (Side(card, c, neighbour) > BoardManager.Defense(token, c, neighbour))
            {
                flips++;
            }
        }
        return flips;
    }

    /// <summary>
    /// How many of the card's sides a rival could not beat from a neighbouring empty cell: sides
    /// on the board's edge or against a token, and sides of 10 or more.
    /// </summary>
    protected virtual int CalculateDefensivePlayValue(Cell c, CardUI card)
    {
        int exposed = 0;
        foreach (Cell neighbour in Board.getNeighbours(c))
        {
            if (neighbour.IsAvailable() && Side(card, c, neighbour) < 10)
            {
                exposed++;
            }
        }
        return 4 - exposed;
    }

    private static int Side(CardUI card, Cell from, Cell to)
    {
        if (to.row > from.row) return card.getTopAttack();
        if (to.row < from.row) return card.getBottomAttack();
        if (to.column > from.column) return card.getRightAttack();
        return card.getLeftAttack();
    }
}
