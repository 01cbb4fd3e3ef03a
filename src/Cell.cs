/*
 * One square of the 3x3 board. It holds at most one PlayerToken; a blocked cell (block match)
 * takes none. In a bonus match the cell's bonus is added to every side of the token placed on it.
 * Selection only shows the highlight that tells where a dragged card would land.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cell : MonoBehaviour
{
    public int row;
    public int column;

    public GameObject selectedHighlight;
    public GameObject blockedObject;
    public Text bonusText;

    private PlayerToken playerToken;
    private bool blocked;
    private int bonus;

    public bool IsAvailable()
    {
        return playerToken == null && !blocked;
    }

    public PlayerToken getPlayerToken()
    {
        return playerToken;
    }

    public void setPlayerToken(PlayerToken token)
    {
        playerToken = token;
    }

    public void SetBlocked(bool isBlocked)
    {
        blocked = isBlocked;
        blockedObject.SetActive(isBlocked);
    }

    public void SetBonus(int newBonus)
    {
        bonus = newBonus;
        bonusText.text = bonus == 0 ? string.Empty : (bonus > 0 ? "+" : string.Empty) + bonus;
    }

    public int GetBonus()
    {
        return bonus;
    }

    public void SetSelected()
    {
        selectedHighlight.SetActive(true);
    }

    public void SetUnselected()
    {
        selectedHighlight.SetActive(false);
    }
}
