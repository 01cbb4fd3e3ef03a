/*
 * Shows or hides an Image once, at start, depending on whether the user's league is the maximum
 * division. The alpha becomes 1 when visibleOnLegend matches that state and 0 otherwise, so true
 * shows the image only in the top division.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class AlphaOnLegend : MonoBehaviour {
	public bool visibleOnLegend;

    // Use this for initialization
    void Start () {
		Image image = GetComponent<Image>();
		if(image == null) {
			return;
		}

		Color imgColor = image.color;
		int visibleAlpha = visibleOnLegend ? 1 : 0;
		int hiddenAlpha = visibleOnLegend ? 0 : 1;

		imgColor.a = (DivisionManager.instance.IsMaxDivision(User.instance.league) ? visibleAlpha : hiddenAlpha);
        image.color = imgColor;
	}
}
