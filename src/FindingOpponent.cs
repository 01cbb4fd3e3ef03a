/*
 * The "looking for an opponent" panel of the match: shown while matchmaking, hidden when the match
 * begins.
 */
using UnityEngine;

public class FindingOpponent : MonoBehaviour
{
    public void Finish()
    {
        gameObject.SetActive(false);
    }
}
