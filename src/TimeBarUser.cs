/*
 * Shows a shrinking bar, with its mask and sparks, only while the game has started, it is this
 * player's turn and less than a third of the turn time remains. In every other case it hides them
 * and puts the bar back at its full position.
 */
using UnityEngine;

public class TimeBarUser : MonoBehaviour
{
    public GameManager gm;
    public Player player;
    public RectTransform bar;
    public RectTransform sparks;
    Vector3 fullBarPos;
    public Vector3 emptyBarPos;
    float xDiff;
    public GameObject mask;
    RectTransform initialTrans;

    // Use this for initialization
    void Start()
    {
        fullBarPos = bar.localPosition;
        xDiff = fullBarPos.x - emptyBarPos.x;
    }

    // Update is called once per frame
    void Update()
    {
        if (gm.gameStarted && gm.IsPlayerTurn(player) && gm.GetRemainingTimePercent() < 0.33f)
        {
            mask.SetActive(true);
            bar.transform.parent.gameObject.SetActive(true);
            sparks.gameObject.SetActive(true);
            // Multiplying by 3 stretches the last third of the time over the whole bar: at 0.2
            // remaining, x is emptyBarPos.x + 0.6 × xDiff.
            bar.localPosition = new Vector3(emptyBarPos.x + xDiff * gm.GetRemainingTimePercent() * 3f, fullBarPos.y, fullBarPos.z);
        }
        else
        {
            mask.SetActive(false);
            bar.transform.parent.gameObject.SetActive(false);
            sparks.gameObject.SetActive(false);
            bar.localPosition = fullBarPos;
        }
    }
}
