/*
 * Sets the RectTransform's anchored position on Start, blending the two preset positions
 * separately for x and y by the main camera's aspect.
 */
using UnityEngine;


[RequireComponent(typeof(RectTransform))]
[ExecuteInEditMode]
public class RatioPosition : AbstractRatio {
	
	public Vector2 position16_9;
	public Vector2 position4_3;

	protected override void ApplyNewValues () {
		float posX = GetNewValue( position16_9.x, position4_3.x);
		float posY = GetNewValue( position16_9.y, position4_3.y);

		RectTransform rectTransform = GetComponent<RectTransform>();

		rectTransform.anchoredPosition = new Vector2(posX, posY);
	}
}
