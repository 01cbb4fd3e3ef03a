/*
 * A board cell with grid coordinates i and j. It shows its highlight sprite only while selected
 * and stores the token placed on it. Start sets cardPosition 0.01 nearer in z, so setColor calls
 * need Start to have run.
 */
using UnityEngine;

public class TutorialCell : MonoBehaviour
{
    private SpriteRenderer rend;
    public Color highlightColor;
    public Color normalColor;
    public Vector3 cardPosition;
    private TutorialPlayerToken card;

    public int i;
    public int j;
    // Use this for initialization
    void Start()
    {
        rend = GetComponentInChildren<SpriteRenderer>();
        cardPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z - 0.01f);
    }
    public void setColorSelected()
    {
        rend.enabled = true;
    }

    public void setColorNormal()
    {
        rend.enabled = false;
    }

    public void setPlayerToken(TutorialPlayerToken p)
    {
        card = p;
    }

    public TutorialPlayerToken getPlayerToken()
    {
        return card;
    }
}
