/*
 * Sizes the header's stars container: one star's width per star of the league, or the width of the
 * legend rank text in the legend league.
 */
using UnityEngine;

public class rectTransformRedimensioner : MonoBehaviour
{
    public float starWidth = 40f;

    public void SetupStars(int numStars)
    {
        Resize(numStars * starWidth);
    }

    public void SetupLegend(float width)
    {
        Resize(width);
    }

    private void Resize(float width)
    {
        RectTransform rect = GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(width, rect.sizeDelta.y);
    }
}
