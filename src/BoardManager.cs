/*
 * The 3x3 board. A card played on a cell becomes a PlayerToken there; each orthogonal neighbour
 * owned by the rival is compared side against facing side (bonuses included) and flips to the
 * player when the new card's side is higher, scoring a point per flip. Row + 1 lies on a card's top
 * side and column + 1 on its right side. When no cell is left the match ends. Plays that arrive
 * before the match has started wait until PlayPendingCards.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoardManager : MonoBehaviour
{
    public static BoardManager instance;

    public GameManager gameManager;
    public PlayerToken tokenPrefab;
    public GameObject userTurnBorder;
    public GameObject rivalTurnBorder;
    public GameObject playoffLogotype;

    public int rows = 3;
    public int columns = 3;
    public Cell[,] cellMatrix;
    public SpecialRulesCellManager celdasReglasEspeciales;

    private Cell selectedCell;
    private List<KeyValuePair<CardUI, Cell>> pendingPlays = new List<KeyValuePair<CardUI, Cell>>();

    protected virtual void Awake()
    {
        instance = this;
        cellMatrix = new Cell[rows, columns];
        foreach (Cell cell in GetComponentsInChildren<Cell>(true))
        {
            cellMatrix[cell.row, cell.column] = cell;
        }
        celdasReglasEspeciales = new SpecialRulesCellManager(this);
    }

    public Cell GetCell(int row, int column)
    {
        return cellMatrix[row, column];
    }

    public Cell GetRandomCell()
    {
        List<Cell> available = AvailableCells();
        return available.Count == 0 ? null : available[Random.Range(0, available.Count)];
    }

    public Cell GetFirstEmptyCell()
    {
        List<Cell> available = AvailableCells();
        return available.Count == 0 ? null : available[0];
    }

    private List<Cell> AvailableCells()
    {
        var available = new List<Cell>();
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < columns; j++)
            {
                if (cellMatrix[i, j].IsAvailable())
                {
                    available.Add(cellMatrix[i, j]);
                }
            }
        }
        return available;
    }

    public List<Cell> getNeighbours(Cell c)
    {
        var neighbours = new List<Cell>();
        if (c.row + 1 < rows) neighbours.Add(cellMatrix[c.row + 1, c.column]);
        if (c.row > 0) neighbours.Add(cellMatrix[c.row - 1, c.column]);
        if (c.column + 1 < columns) neighbours.Add(cellMatrix[c.row, c.column + 1]);
        if (c.column > 0) neighbours.Add(cellMatrix[c.row, c.column - 1]);
        return neighbours;
    }

    public virtual void SetSelectedCell(Cell newSelected)
    {
        if (selectedCell == newSelected)
        {
            return;
        }
        if (selectedCell != null)
        {
            selectedCell.SetUnselected();
        }
        selectedCell = newSelected;
        if (newSelected != null)
        {
            newSelected.SetSelected();
        }
    }

    public virtual void ClearSelectedCell()
    {
        SetSelectedCell(null);
    }

    public Cell GetSelectedCell()
    {
        return selectedCell;
    }

    public void SetInitialBorder(bool userStarts)
    {
        userTurnBorder.SetActive(userStarts);
        rivalTurnBorder.SetActive(!userStarts);
    }

    public void SetupPlayoffLogotype()
    {
        playoffLogotype.SetActive(true);
    }

    /// <summary>
    /// Plays the card on the selected cell.
    /// </summary>
    public bool PlayCard(CardUI card)
    {
        return PlayCard(card, selectedCell);
    }

    /// <summary>
    /// Returns whether the card was played (or kept for when the match starts).
    /// </summary>
    public bool PlayCard(CardUI card, Cell cell)
    {
        if (cell == null || !cell.IsAvailable() || gameManager.gameEnded)
        {
            return false;
        }
        Player owner = card.GetOwner();
        if (!gameManager.gameStarted)
        {
            pendingPlays.Add(new KeyValuePair<CardUI, Cell>(card, cell));
            return true;
        }
        if (!gameManager.IsPlayerTurn(owner))
        {
            return false;
        }
        if (owner == gameManager.userPlayer)
        {
            gameManager.PlayCard(card, cell);
        }

        PlayerToken token = Instantiate(tokenPrefab, cell.transform);
        token.transform.position = card.transform.position;
        token.Init(card.getCardData(), null, owner, cell.GetBonus());
        token.MoveTo(cell.transform.position);
        cell.setPlayerToken(token);

        int flips = 0;
        foreach (Cell neighbour in getNeighbours(cell))
        {
            PlayerToken rival = neighbour.getPlayerToken();
            if (rival == null || rival.owner == owner || Attack(token, cell, neighbour) <= Defense(rival, cell, neighbour))
            {
                continue;
            }
            rival.owner = owner;
            rival.Flip(owner != gameManager.userPlayer);
            HighlightPlay(token, cell, neighbour);
            owner.scorePoint();
            flips++;
        }

        gameManager.UpdateMatchStats(flips == 2, flips >= 3);
        gameManager.PlayPlayAnimations(flips, card.getCardData().Rarity);
        gameManager.StartCoroutine(gameManager.PlayCardPlayedSound());
        owner.DestroyCard(card);

        if (AvailableCells().Count == 0)
        {
            gameManager.ShowFinalScreen();
        }
        gameManager.EndTurn();
        return true;
    }

    /// <summary>
    /// The side of the attacker's token that faces the defender's cell.
    /// </summary>
    public static int Attack(PlayerToken token, Cell from, Cell to)
    {
        if (to.row > from.row) return token.getTopAttack();
        if (to.row < from.row) return token.getBottomAttack();
        if (to.column > from.column) return token.getRightAttack();
        return token.getLeftAttack();
    }

    /// <summary>
    /// The side of the defender's token that faces the attacker's cell.
    /// </summary>
    public static int Defense(PlayerToken token, Cell from, Cell to)
    {
        if (to.row > from.row) return token.getBottomAttack();
        if (to.row < from.row) return token.getTopAttack();
        if (to.column > from.column) return token.getLeftAttack();
        return token.getRightAttack();
    }

    public virtual void HighlightPlay(PlayerToken pt, Cell attackerCell, Cell defenderCell)
    {
        string side = defenderCell.row > attackerCell.row ? "top" : defenderCell.row < attackerCell.row ? "bottom" : defenderCell.column > attackerCell.column ? "right" : "left";
        pt.Highlight(side, pt.owner != gameManager.userPlayer);
    }

    /// <summary>
    /// Plays, in order, what arrived before the match started.
    /// </summary>
    public void PlayPendingCards()
    {
        List<KeyValuePair<CardUI, Cell>> plays = pendingPlays;
        pendingPlays = new List<KeyValuePair<CardUI, Cell>>();
        foreach (KeyValuePair<CardUI, Cell> play in plays)
        {
            PlayCard(play.Key, play.Value);
        }
    }
}
