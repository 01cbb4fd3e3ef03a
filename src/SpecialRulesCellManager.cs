/*
 * Picks board cells for a special match and either marks them blocked or gives them a bonus value,
 * at random or from a string. Each Setup method rebuilds the cell list. The Get methods write that
 * list back in the same text form, so the FromRemote methods can parse it again.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialRulesCellManager
{
    /// <summary>
    /// Cells changed by the last Setup call; null until one runs, which the Get methods rely on.
    /// </summary>
    public List<Cell> celdasReglasEspeciales;
    public BoardManager board;

    public SpecialRulesCellManager(BoardManager _board)
    {
        this.board = _board;
    }

    public void SetupBlockMatch(string additionalData = null)
    {        
        this.celdasReglasEspeciales = new List<Cell>();        
        if (additionalData == null)
        {            
            SelectRandomCells(Config.specialMatchConfig.blockMatchaffectedCellsMax);
            ApplyBlockedCells();
        }
        else
        {                        
            ApplyBlockedCellsFromRemote(additionalData);
        }
    }

    /// <summary>
    /// Draws random cells and ignores repeats until the list holds count distinct cells; the
    /// do-while always draws at least once.
    /// </summary>
    void SelectRandomCells(int count)
    {        
        do
        {            
            Cell c = board.GetRandomCell();            
            if (!celdasReglasEspeciales.Contains(c))
            {                
                celdasReglasEspeciales.Add(c);
            }                        
        } while (celdasReglasEspeciales.Count < count);
    }

    void ApplyBlockedCells()
    {        
        foreach (Cell c in celdasReglasEspeciales)
        {
            c.SetBlocked(true);
        }
    }

    void ApplyBlockedCellsFromRemote(string additionalData)
    {
        // Entries are "column,row" separated by ';', so a trailing ';' leaves an empty last entry
        // that gets skipped; "3,5;" blocks the cell at column 3, row 5.
        string[] celdasString = additionalData.Split(';');
        foreach (string data in celdasString)
        {            
            if (data.Equals(string.Empty) || data == null)
            {             
                continue;
            }

            string[] position = data.Split(',');
            if (position.Length != 2)
            {             
                continue;
            }

            // int.Parse throws on non-numeric text; GetCell takes row before column, the reverse
            // of the string order.
            int column = int.Parse(position[0]);
            int row = int.Parse(position[1]);
            Cell c = board.GetCell(row, column);
            celdasReglasEspeciales.Add(c);
            c.SetBlocked(true);
        }
    }

    public void SetupBonusMatch(string additionalData)
    {        
        this.celdasReglasEspeciales = new List<Cell>();        
        if (additionalData == null)
        {
            SelectRandomCells(Config.specialMatchConfig.bonusMatchaffectedCellsMax);
            SetRandomBonusesToCells();
        }
        else
        {            
            ApplyBonusCellsFromRemote(additionalData);
        }        
    }

    void SetRandomBonusesToCells()
    {
        // The first cell gets a negative bonus, the second a positive one, and the rest any
        // nonzero value, so lists of two or more cells hold both signs.
        bool hasPositive = false;
        bool hasNegative = false;
        foreach (Cell c in celdasReglasEspeciales)
        {
            do
            {
                if(hasNegative == false)
                {
                    c.SetBonus(Random.Range(-Config.specialMatchConfig.bonusMatchMaxBonus,0));
                    hasNegative = true;
                }
                else if(hasPositive == false)
                {
                    c.SetBonus(Random.Range(1, Config.specialMatchConfig.bonusMatchMaxBonus + 1));
                    hasPositive = true;
                }                
                else
                {
                    // Integer Random.Range excludes its upper bound, so with a max of 3 this
                    // yields -3 to 3, and a 0 is redrawn by the loop.
                    c.SetBonus(Random.Range(-Config.specialMatchConfig.bonusMatchMaxBonus, Config.specialMatchConfig.bonusMatchMaxBonus + 1));
                }                
            } while (c.GetBonus() == 0);
        }
    }

    void ApplyBonusCellsFromRemote(string additionalData)
    {
        string[] celdasString = additionalData.Split(';');
        foreach (string data in celdasString)
        {
            if (data.Equals(string.Empty) || data == null)
            {                
                continue;
            }

            // Same layout as block entries plus a bonus third field: "2,4,-1" gives the cell at
            // column 2, row 4 a bonus of -1.
            string[] CellInfo = data.Split(',');
            if (CellInfo.Length != 3)
            {             
                continue;
            }

            int column = int.Parse(CellInfo[0]);
            int row = int.Parse(CellInfo[1]);
            Cell c = board.GetCell(row, column);
            celdasReglasEspeciales.Add(c);
            c.SetBonus(int.Parse(CellInfo[2]));
        }
    }

    /// <summary>
    /// Entries follow list order and each ends with ';', for example "2,4;1,0;".
    /// </summary>
    public string GetBlockCellInfo()
    {
        string _additionalConfig = string.Empty;

        foreach (Cell cell in celdasReglasEspeciales)
        {            
            _additionalConfig += cell.column + "," + cell.row + ";";
        }

        return _additionalConfig;
    }

    public string GetBonusCellInfo()
    {
        string _additionalConfig = string.Empty;

        foreach (Cell cell in celdasReglasEspeciales)
        {           
            _additionalConfig += cell.column + "," + cell.row+","+cell.GetBonus() + ";";
        }

        return _additionalConfig;
    }
}
